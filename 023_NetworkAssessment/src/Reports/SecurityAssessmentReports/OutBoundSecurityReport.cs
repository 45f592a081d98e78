using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.IL8N;
using System.Globalization;
using NetworkAssessment.Util.CustomReports;
using NetworkAssessment.Util;
using System.Xml.Linq;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Sections;
using Independentsoft.Office.Word.Tables;

namespace NetworkAssessment.Reports.SecurityAssessmentReports {
	/// <summary>
	/// Static report builder; its static state is the protocolCommonNames map and the namespace
	/// field, so each report carries its own settings in an OutBoundSecurityReportVariables
	/// instance passed down to every section method.
	/// </summary>
	public class OutBoundSecurityReport {
		/// <summary>
		/// This is the output group name of the submissiondocument
		/// This is used for isolating a part of the whole string file into smaller chunks
		/// used mostly in multi-document instances
		/// </summary>
		public const string _category = "InternalVulnerabilitiesDetail";

		/// <summary>
		/// Maps a "port / PROTOCOL" key to the display text for the Common Name column. It is
		/// static, so entries loaded by the first report remain for every later report in the
		/// process; a key not present yields an empty name in both protocol tables.
		/// </summary>
		public static Dictionary<string, string> protocolCommonNames = new Dictionary<string, string>();

		/// <summary>
		/// WordprocessingML main namespace held as an XNamespace.
		/// </summary>
		public static XNamespace ns = "http://schemas.openxmlformats.org/wordprocessingml/2006/main";

		/// <summary>
		/// Per-report settings handed to every section builder: the style that receives page and
		/// header settings, the alternate row color read from that style, and the optional custom
		/// template whose inclusion flags, titles and texts override the defaults.
		/// </summary>
		public class OutBoundSecurityReportVariables {
			/// <summary>
			/// Set from the reportStyle argument at the start of GenerateAssessmentDocument, before
			/// anything reads it.
			/// </summary>
			public style.IReportStyle _reportStyle;
			/// <summary>
			/// Default only; GenerateAssessmentDocument replaces it with the style's value before
			/// any table is built.
			/// </summary>
			public string alternateRowColor = "FFFFDC";
			/// <summary>
			/// Stays null unless the caller supplies a template; it is passed unchanged to each
			/// CustomReportHelperNA lookup.
			/// </summary>
			public CustomReportTemplate customReportTemplate = null;

			public OutBoundSecurityReportVariables() { }
		}

		/// <summary>
		/// Renders the report into a MemoryStream and returns its bytes. GenerateAssessmentDocument
		/// catches and logs exceptions raised inside its try block, so a failure before Save leaves
		/// the stream empty and this returns a zero-length array instead of throwing.
		/// </summary>
		public static byte[] GenerateAssessmentDocumentBytes(Customization.ReportTheme theme, NetworkAssessment.style.IReportStyle reportStyle, SecurityAssessment securityAssessment, List<WifiScan> wifiScans, CustomReportTemplate passedCustomReportTemplate = null) {
			OutBoundSecurityReportVariables outBoundSecurityReportVariables = new OutBoundSecurityReportVariables();
			outBoundSecurityReportVariables.customReportTemplate = passedCustomReportTemplate;

			MemoryStream memStream = new MemoryStream();
			GenerateAssessmentDocument(theme, reportStyle, memStream, securityAssessment, wifiScans, outBoundSecurityReportVariables);
			return memStream.ToArray();
		}

		/// <summary>
		/// Main pipeline. Order matters: style and culture first, then page setup, headers, cover,
		/// lookup tables, table of contents, and finally each included section in a fixed order,
		/// each opened with a bookmark and a numbered Heading 1. Section numbers come from a
		/// running counter, so excluded sections leave no gaps: with System Leakage excluded,
		/// Summary is 1 and System Controls is 2.
		/// </summary>
		public static void GenerateAssessmentDocument(Customization.ReportTheme theme,  NetworkAssessment.style.IReportStyle reportStyle, Stream outStream, SecurityAssessment data, List<WifiScan> wifiScans, OutBoundSecurityReportVariables outBoundSecurityReportVariables) {
			outBoundSecurityReportVariables._reportStyle = reportStyle;
			// Tables later use the style's own alternate row color instead of the field default.
			outBoundSecurityReportVariables.alternateRowColor = outBoundSecurityReportVariables._reportStyle.GetAlternateRowColor();
			// Saved so the thread culture can be put back after the document is written; the
			// restore line sits after the try/catch, so it also runs when an error was caught and
			// logged.
			CultureInfo originalCultureInfo = System.Threading.Thread.CurrentThread.CurrentCulture;
			try {
				// Culture-sensitive work for this report follows this culture, including count
				// formatting, SSID sorting and lowercasing of encryption types. An empty Culture
				// falls back to en-US; a name CultureInfo rejects throws into the catch below, so
				// no document is saved.
				if (string.IsNullOrEmpty(data.Culture))
					System.Threading.Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
				else
					System.Threading.Thread.CurrentThread.CurrentCulture = new CultureInfo(data.Culture);
				// The report is always portrait; the section below takes the portrait page size to
				// match.
				outBoundSecurityReportVariables._reportStyle.IsLandscape = false;
				outBoundSecurityReportVariables._reportStyle.HeaderPadding = 81;

 				OfficeWordAPIUtil u = new OfficeWordAPIUtil (theme);
                ChartsAndGraphs chartsAndGraphs = new ChartsAndGraphs(theme);
                // Document creation
                WordDocument assessmentDoc = new WordDocument();
                // Margins come from OfficeWordAPIUtil's shared setting.
                var currentMargins = OfficeWordAPIUtil.Margins;

                // A single section holds the whole body, so its margins and page size apply to
                // every page.
                Section section = new Section();
                section.PageMargins = currentMargins;
                section.PageSize = outBoundSecurityReportVariables._reportStyle.GetPortraitPageSize();
                assessmentDoc.Body.Section = section;

                // Installs the style definitions that the named styles used below, such as Heading
                // 1, Heading 3 and tabletext, refer to.
                assessmentDoc.StyleDefinitions = OfficeWordAPIUtil.CreateStyles();

                // Headers and footers are first set from the localized defaults; they are set
                // again below with the texts resolved against the custom template.
                outBoundSecurityReportVariables._reportStyle.SetHeadersAndFooters(assessmentDoc,
					IL8NHelper._getstring(_category, "S1", "Outbound Security Report"),
					IL8NHelper._getstring(_category, "S2", "SECURITY ASSESSMENT"));

				// Turns a null PreparedBy or PreparedFor into an empty string so later use of the
				// style sees no null.
				if (string.IsNullOrEmpty(outBoundSecurityReportVariables._reportStyle.PreparedBy))
					outBoundSecurityReportVariables._reportStyle.PreparedBy = "";
				if (string.IsNullOrEmpty(outBoundSecurityReportVariables._reportStyle.PreparedFor))
					outBoundSecurityReportVariables._reportStyle.PreparedFor = "";

				// Intialize the header and footer variables; check for custom overrides then set them in the headers and footers
				string dynamicTextHeaderOutboundReport = IL8NHelper._getstring(_category, "S1", "Outbound Security Report");
				string dynamicTextFooterOutboundReport = IL8NHelper._getstring(_category, "S2", "SECURITY ASSESSMENT");
				string dynamicTextCoverSecurityAssessmentOutboundReportHeader = IL8NHelper._getstring(_category, "S1", "Outbound Security Report");
				string dynamicTextCoverSecurityAssessmentOutboundReportSubTitle = IL8NHelper._getstring(_category, "S3", "Security Assessment");

				// Check if any custom text used, overwrite the section text
				dynamicTextHeaderOutboundReport = CustomReportHelperNA.GetCustomOrOriginalSectionText(outBoundSecurityReportVariables.customReportTemplate, "Header Title", IL8NHelper._getstring(_category, "S1", "Outbound Security Report"));
				dynamicTextFooterOutboundReport = CustomReportHelperNA.GetCustomOrOriginalSectionText(outBoundSecurityReportVariables.customReportTemplate, "Header Assessment Text", IL8NHelper._getstring(_category, "S2", "SECURITY ASSESSMENT"));
				// The cover title and subtitle use their own template keys, so a template can give
				// the cover different wording from the page header and footer.
				dynamicTextCoverSecurityAssessmentOutboundReportHeader = CustomReportHelperNA.GetCustomOrOriginalSectionText(outBoundSecurityReportVariables.customReportTemplate, "Cover Page Title", IL8NHelper._getstring(_category, "S1", "Outbound Security Report"));
				dynamicTextCoverSecurityAssessmentOutboundReportSubTitle = CustomReportHelperNA.GetCustomOrOriginalSectionText(outBoundSecurityReportVariables.customReportTemplate, "Cover Page Assessment Text", IL8NHelper._getstring(_category, "S3", "Security Assessment"));

				// Applies the resolved header and footer texts, replacing those set from the
				// defaults above.
				outBoundSecurityReportVariables._reportStyle.SetHeadersAndFooters(assessmentDoc, dynamicTextHeaderOutboundReport, dynamicTextFooterOutboundReport);
				// ReportName is assigned before AddCoverTable is called; the list holds the
				// subtitle first and the title second.
				outBoundSecurityReportVariables._reportStyle.ReportName = new List<string> { dynamicTextCoverSecurityAssessmentOutboundReportSubTitle, dynamicTextCoverSecurityAssessmentOutboundReportHeader };
				outBoundSecurityReportVariables._reportStyle.AddCoverTable(assessmentDoc);

				// Ends the cover page so the table of contents starts on a new page.
				OfficeWordAPIUtil.AddPageBreak(assessmentDoc);

				// Fills the shared port-name map lazily. LoadProtocolCommonNames uses
				// Dictionary.Add, which throws on a key already present, so it may only run while
				// the map is empty.
				if (protocolCommonNames.Count < 1)
					LoadProtocolCommonNames();
				// ComplianceHelper's shared URL name and category lookups are filled the same way,
				// only when empty; categories are loaded for the SA module, the same module passed
				// to AddUserControlsSection.
				if (global::NetworkAssessment.Reports.ComplianceHelper.urlCommonNames.Count < 1)
					global::NetworkAssessment.Reports.ComplianceHelper.LoadUrlCommonNames();
				if (global::NetworkAssessment.Reports.ComplianceHelper.urlCategories.Count < 1)
					global::NetworkAssessment.Reports.ComplianceHelper.LoadUrlCategories(Survey.Model.Survey.InFormModule.SA);

				// Table of Contents
				TableOfContents(assessmentDoc, wifiScans, outBoundSecurityReportVariables);

				// True when at least one wifi scan was passed. The Wireless Access section and its
				// contents entry both need this as well as the template flag. wifiScans must be
				// non-null here because Count is read directly.
				bool wirelessSection = false;
				if (wifiScans.Count > 0)
					wirelessSection = true;

				// Running section number for the headings; it starts at 1 and rises only for
				// sections actually written, mirroring the counter in TableOfContents.
				int sectionLabel = 1;

				// Each section block follows the same pattern: check inclusion, resolve the title,
				// add the bookmark the contents link targets, add the numbered heading, build the
				// body, end the page.
				if (CustomReportHelperNA.IncludeSection(outBoundSecurityReportVariables.customReportTemplate, "Summary")) {
					string sectionTitleSummary = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(outBoundSecurityReportVariables.customReportTemplate, "Summary", IL8NHelper._getstring(_category, "S6", "Summary"));
					// The bookmark name must equal the one TableOfContents links to; renaming one
					// without the other breaks that link.
					OfficeWordAPIUtil.AddBookmark("Summary", assessmentDoc, null, null);
					OfficeWordAPIUtil.AddParagraphStyle(assessmentDoc, sectionLabel + " - " + sectionTitleSummary/*Summary*/, "Heading 1");
					sectionLabel++;

					// One empty paragraph separates each heading from its content.
					OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc, 1);
					AddSummaryTable(assessmentDoc, data, outBoundSecurityReportVariables);

					OfficeWordAPIUtil.AddPageBreak(assessmentDoc);
				}

				if (CustomReportHelperNA.IncludeSection(outBoundSecurityReportVariables.customReportTemplate, "System Leakage")) {
					string sectionTitleSystemLeakage = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(outBoundSecurityReportVariables.customReportTemplate, "System Leakage", IL8NHelper._getstring(_category, "S7", "System Leakage"));
					OfficeWordAPIUtil.AddBookmark("SystemLeakage", assessmentDoc, null, null);
					OfficeWordAPIUtil.AddParagraphStyle(assessmentDoc, sectionLabel + " - " + sectionTitleSystemLeakage/*System Leakage*/, "Heading 1");
					sectionLabel++;

					OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc, 1);
					AddSystemLeakageSection(assessmentDoc, data, outBoundSecurityReportVariables);

					OfficeWordAPIUtil.AddPageBreak(assessmentDoc);
				}

				if (CustomReportHelperNA.IncludeSection(outBoundSecurityReportVariables.customReportTemplate, "System Controls")) {
					string sectionTitleSystemControls = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(outBoundSecurityReportVariables.customReportTemplate, "System Controls", IL8NHelper._getstring(_category, "S8", "System Controls"));
					OfficeWordAPIUtil.AddBookmark("SystemControls", assessmentDoc, null, null);
					OfficeWordAPIUtil.AddParagraphStyle(assessmentDoc, sectionLabel + " - " + sectionTitleSystemControls/*System Controls*/, "Heading 1");
					sectionLabel++;

					OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc, 1);
					AddSystemControlsSection(assessmentDoc, data, outBoundSecurityReportVariables);

					OfficeWordAPIUtil.AddPageBreak(assessmentDoc);
				}
				// User Controls ends without a page break; the Wireless Access block adds its own
				// break before its heading, so no trailing page is added when there are no scans.
				if (CustomReportHelperNA.IncludeSection(outBoundSecurityReportVariables.customReportTemplate, "User Controls")) {
					string sectionTitleUserControls = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(outBoundSecurityReportVariables.customReportTemplate, "User Controls", IL8NHelper._getstring(_category, "S9", "User Controls"));
					OfficeWordAPIUtil.AddBookmark("UserControls", assessmentDoc, null, null);
					OfficeWordAPIUtil.AddParagraphStyle(assessmentDoc, sectionLabel + " - " + sectionTitleUserControls/*User Controls*/, "Heading 1");
					sectionLabel++;

					OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc, 1);
					// The shared compliance helper builds the user controls table for the SA
					// module but does not add it to the body, so the caller appends it here.
					Table userControlsTable = ComplianceHelper.AddUserControlsSection(assessmentDoc, data, outBoundSecurityReportVariables._reportStyle, NetworkAssessment.Survey.Model.Survey.InFormModule.SA, outBoundSecurityReportVariables);
					assessmentDoc.Body.Add(userControlsTable);
				}

				// The title is resolved even when there are no scans, but nothing is written
				// unless wirelessSection is true, and only then does the counter advance.
				if (CustomReportHelperNA.IncludeSection(outBoundSecurityReportVariables.customReportTemplate, "Wireless Access")) {
					string sectionTitleWirelessAccess = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(outBoundSecurityReportVariables.customReportTemplate, "Wireless Access", IL8NHelper._getstring(_category, "S10", "Wireless Access"));
					if (wirelessSection) {
						OfficeWordAPIUtil.AddPageBreak(assessmentDoc);
						OfficeWordAPIUtil.AddBookmark("WirelessAccess", assessmentDoc, null, null);
						OfficeWordAPIUtil.AddParagraphStyle(assessmentDoc, sectionLabel + " - " + sectionTitleWirelessAccess/*Wireless Access*/, "Heading 1");
						sectionLabel++;

						OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc, 1);
						AddWirelessSection(assessmentDoc, wifiScans, outBoundSecurityReportVariables);
					}
				}

				// Strips trailing page breaks or empty paragraphs, such as the break after System
				// Controls when later sections are skipped, so the document does not end on an
				// empty page.
				OfficeWordAPIUtil.RemovePageBreaksOrNewlinesAtEndOfDocx(assessmentDoc);
				assessmentDoc.Save(outStream);
			}
			catch (Exception ce) {
				// Errors are only written to the console; the caller gets no exception and, if
				// Save was not reached, no document bytes.
				Console.WriteLine(ce.ToString());
			}
			System.Threading.Thread.CurrentThread.CurrentCulture = originalCultureInfo;
		}

		/// <summary>
		/// Creates a table of contents
		/// </summary>
		/// <param name="doc"></param>
		public static void TableOfContents(WordDocument doc, List<WifiScan> wifiScans, OutBoundSecurityReportVariables outBoundSecurityReportVariables) {
			// Counts only listed entries, so the numbers here match the heading numbers in the
			// body.
			int sectionLabel = 1;
			// Table of Contents
			OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(_category, "S5", "Table of Contents"), "Heading 1");
			OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

			// Each entry uses the same template key and localized default as its body heading, so
			// a custom title reads the same in both places.
			if (CustomReportHelperNA.IncludeSection(outBoundSecurityReportVariables.customReportTemplate, "Summary")) {
				string sectionTitleSummary = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(outBoundSecurityReportVariables.customReportTemplate, "Summary", IL8NHelper._getstring(_category, "S6", "Summary"));
				OfficeWordAPIUtil.AddHyperlinkToBookmark("Summary", sectionTitleSummary, sectionLabel + " - ", doc);
				sectionLabel++;
			}

			if (CustomReportHelperNA.IncludeSection(outBoundSecurityReportVariables.customReportTemplate, "System Leakage")) {
				string sectionTitleSystemLeakage = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(outBoundSecurityReportVariables.customReportTemplate, "System Leakage", IL8NHelper._getstring(_category, "S7", "System Leakage"));
				OfficeWordAPIUtil.AddHyperlinkToBookmark("SystemLeakage", sectionTitleSystemLeakage, sectionLabel + " - ", doc);
				sectionLabel++;
			}

			if (CustomReportHelperNA.IncludeSection(outBoundSecurityReportVariables.customReportTemplate, "System Controls")) {
				string sectionTitleSystemControls = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(outBoundSecurityReportVariables.customReportTemplate, "System Controls", IL8NHelper._getstring(_category, "S8", "System Controls"));
				OfficeWordAPIUtil.AddHyperlinkToBookmark("SystemControls", sectionTitleSystemControls, sectionLabel + " - ", doc);
				sectionLabel++;
			}

			if (CustomReportHelperNA.IncludeSection(outBoundSecurityReportVariables.customReportTemplate, "User Controls")) {
				string sectionTitleUserControls = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(outBoundSecurityReportVariables.customReportTemplate, "User Controls", IL8NHelper._getstring(_category, "S9", "User Controls"));
				OfficeWordAPIUtil.AddHyperlinkToBookmark("UserControls", sectionTitleUserControls, sectionLabel + " - ", doc);
				sectionLabel++;
			}

			if (CustomReportHelperNA.IncludeSection(outBoundSecurityReportVariables.customReportTemplate, "Wireless Access")) {
				string sectionTitleWirelessAccess = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(outBoundSecurityReportVariables.customReportTemplate, "Wireless Access", IL8NHelper._getstring(_category, "S10", "Wireless Access"));

				// Wireless Access is listed only when the template includes it and at least one
				// scan exists, the same two conditions the body uses.
				bool wirelessSection = false;
				if (wifiScans.Count > 0) {
					wirelessSection = true;
				}

				if (wirelessSection) {
					OfficeWordAPIUtil.AddHyperlinkToBookmark("WirelessAccess", sectionTitleWirelessAccess, sectionLabel + " - ", doc);
					sectionLabel++;
				}
			}

			// Ends the contents page so the first section starts on a new page.
			OfficeWordAPIUtil.AddPageBreak(doc);
		}

		/// <summary>
		/// Creats a summary table 
		/// </summary>
		/// <param name="assessmentDoc"></param>
		/// <param name="securityAssessment"></param>
		public static void AddSummaryTable(WordDocument assessmentDoc, SecurityAssessment securityAssessment, OutBoundSecurityReportVariables outBoundSecurityReportVariables) {
			AddSummaryTable(assessmentDoc, securityAssessment, null, outBoundSecurityReportVariables);
		}


		/// <summary>
		/// Creats a summary table 
		/// </summary>
		/// <param name="assessmentDoc"></param>
		/// <param name="securityAssessment"></param>
		public static void AddSummaryTable(WordDocument assessmentDoc, SecurityAssessment securityAssessment, string summaryText, OutBoundSecurityReportVariables outBoundSecurityReportVariables)
		{
			if (summaryText != null) {
				OfficeWordAPIUtil.AddParagraph(assessmentDoc, summaryText, HorizontalAlignmentType.Left);
			}
			else {
				string paragraph3 = CustomReportHelperNA.GetCustomOrOriginalSectionText(outBoundSecurityReportVariables.customReportTemplate, "Summary", IL8NHelper._getstring(_category, "S15", "This report is designed to point out issues that were detected while performing the security assessment.  This includes issues found in the areas of system leakage, system control, and user control."));
				OfficeWordAPIUtil.AddParagraphPreserveNewlines(assessmentDoc, paragraph3,HorizontalAlignmentType.Left);
			}

			OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc, 1);

			Table table = OfficeWordAPIUtil.BasicTable();
			// Label and value columns; the widths add up to 100, as in every table in this file.
			int[] widths = { 50, 50 };

			// row2 and row3 are filled further down as the System Controls and User Controls group
			// rows.
			Row summaryHeaderRow = new Row();
			Row row1 = new Row();
			Row row2 = new Row();
			Row row3 = new Row();

			// Group rows have a bold label, an empty bold value cell and go through
			// AddHeaderRowToTable, unlike the indented data rows added with AddRowToTable.
			Cell systemLeakageHeaderHostCell = new Cell();
			systemLeakageHeaderHostCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(_category, "S16", "Assessment Summary"), HorizontalAlignmentType.Left, bold: true, width: widths[0]);
			OfficeWordAPIUtil.CellAlignment(systemLeakageHeaderHostCell, "center");
			Cell systemLeakageHeaderProtocolCell = new Cell();
			systemLeakageHeaderProtocolCell = OfficeWordAPIUtil.CreateCell("", HorizontalAlignmentType.Left, bold: true, width: widths[1]);
			summaryHeaderRow.Add(systemLeakageHeaderHostCell);
			summaryHeaderRow.Add(systemLeakageHeaderProtocolCell);
			OfficeWordAPIUtil.AddHeaderRowToTable(table, summaryHeaderRow);
			OfficeWordAPIUtil.RowAddMargin(summaryHeaderRow);

			Cell summaryLeakageTotalEndPointsHostCell = new Cell();
			// Data rows prefix the localized label with "# " and are indented one level under
			// their group row.
			summaryLeakageTotalEndPointsHostCell = OfficeWordAPIUtil.CreateCell("# " + IL8NHelper._getstring(_category, "S17", "End-points in Data Collection"), HorizontalAlignmentType.Left, width: widths[0]);
			OfficeWordAPIUtil.CellIndentation(summaryLeakageTotalEndPointsHostCell, 1);
			Cell summaryLeakageTotalEndPointsProtocolCell = new Cell();
			// Counts are formatted under the report culture set in GenerateAssessmentDocument and
			// centered in the value column.
			summaryLeakageTotalEndPointsProtocolCell = OfficeWordAPIUtil.CreateCell(securityAssessment.summaryTotalEndPoints.ToString() ?? "", HorizontalAlignmentType.Center, width: widths[1]);
			Row row7 = new Row();
			row7.Add(summaryLeakageTotalEndPointsHostCell);
			row7.Add(summaryLeakageTotalEndPointsProtocolCell);
			OfficeWordAPIUtil.AddRowToTable(table, row7, 1);

			Cell summaryLeakageProtocolsLeakedHostCell = new Cell();
			summaryLeakageProtocolsLeakedHostCell = OfficeWordAPIUtil.CreateCell( IL8NHelper._getstring(_category, "S7", "System Leakage"), HorizontalAlignmentType.Left, bold: true, width: widths[0]);
			OfficeWordAPIUtil.CellAlignment(summaryLeakageProtocolsLeakedHostCell, "center");
			Cell summaryLeakageProtocolsLeakedProtocolCell = new Cell();
			summaryLeakageProtocolsLeakedProtocolCell = OfficeWordAPIUtil.CreateCell("", HorizontalAlignmentType.Left, bold: true, width: widths[1]);
			row1.Add(summaryLeakageProtocolsLeakedHostCell);
			row1.Add(summaryLeakageProtocolsLeakedProtocolCell);
			OfficeWordAPIUtil.AddHeaderRowToTable(table, row1);
			OfficeWordAPIUtil.RowAddMargin(row1);

			Cell summaryLeakageEndPointsWithProctocolLeaksHostCell = new Cell();
			summaryLeakageEndPointsWithProctocolLeaksHostCell = OfficeWordAPIUtil.CreateCell("# "+ IL8NHelper._getstring(_category, "S18", "End-points with protocol leaks"), HorizontalAlignmentType.Left, width: widths[0]);
			OfficeWordAPIUtil.CellIndentation(summaryLeakageEndPointsWithProctocolLeaksHostCell, 1);
			Cell summaryLeakageEndPointsWithProctocolLeaksProtocolCell = new Cell();
			summaryLeakageEndPointsWithProctocolLeaksProtocolCell = OfficeWordAPIUtil.CreateCell(securityAssessment.summaryEndPointsWithProtocolLeaks.ToString() ?? "", HorizontalAlignmentType.Center, width: widths[1]);
			Row row3x = new Row();
			row3x.Add(summaryLeakageEndPointsWithProctocolLeaksHostCell);
			row3x.Add(summaryLeakageEndPointsWithProctocolLeaksProtocolCell);
			OfficeWordAPIUtil.AddRowToTable(table, row3x, 1);

			Cell summaryLeakageProtocolsLeakedByEndPointsHostCell = new Cell();
			summaryLeakageProtocolsLeakedByEndPointsHostCell = OfficeWordAPIUtil.CreateCell("# " + IL8NHelper._getstring(_category, "S19", "Protocols leaked by all tested end-points"), HorizontalAlignmentType.Left, width: widths[0]);
			OfficeWordAPIUtil.CellIndentation(summaryLeakageProtocolsLeakedByEndPointsHostCell, 1);
			Cell summaryLeakageProtocolsLeakedByEndPointsProtocolCell = new Cell();
			summaryLeakageProtocolsLeakedByEndPointsProtocolCell = OfficeWordAPIUtil.CreateCell(securityAssessment.summaryProtocolsLeakedByEndPoints.ToString() ?? "", HorizontalAlignmentType.Center, width: widths[1]);
			Row row8 = new Row();
			row8.Add(summaryLeakageProtocolsLeakedByEndPointsHostCell);
			row8.Add(summaryLeakageProtocolsLeakedByEndPointsProtocolCell);
			OfficeWordAPIUtil.AddRowToTable(table, row8, 1);

			Cell summarySystemControlsHostCell = new Cell();
			summarySystemControlsHostCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(_category, "S8", "System Controls"), HorizontalAlignmentType.Left, bold: true, width: widths[0]);
			OfficeWordAPIUtil.CellAlignment(summarySystemControlsHostCell, "center");
			Cell summarySystemControlsProtocolCell = new Cell();
			summarySystemControlsProtocolCell = OfficeWordAPIUtil.CreateCell("", HorizontalAlignmentType.Left, bold: true, width: widths[1]);
			row2.Add(summarySystemControlsHostCell);
			row2.Add(summarySystemControlsProtocolCell);
			OfficeWordAPIUtil.AddHeaderRowToTable(table, row2);
			OfficeWordAPIUtil.RowAddMargin(row2);

			Cell summaryPartiallyRestrictedProtocolsHostCell = new Cell();
			summaryPartiallyRestrictedProtocolsHostCell = OfficeWordAPIUtil.CreateCell("# "+IL8NHelper._getstring(_category, "S20", "Partially restricted protocols"), HorizontalAlignmentType.Left, width: widths[0]);
			OfficeWordAPIUtil.CellIndentation(summaryPartiallyRestrictedProtocolsHostCell, 1);
			Cell summaryPartiallyRestrictedProtocolsProtocolCell = new Cell();
			summaryPartiallyRestrictedProtocolsProtocolCell = OfficeWordAPIUtil.CreateCell(securityAssessment.summaryPartiallyRestrictedProtocols.ToString() ?? "", HorizontalAlignmentType.Center, width: widths[1]);
			Row row9 = new Row();
			row9.Add(summaryPartiallyRestrictedProtocolsHostCell);
			row9.Add(summaryPartiallyRestrictedProtocolsProtocolCell);
			OfficeWordAPIUtil.AddRowToTable(table, row9, 1);

			Cell summaryUnrestrictedProtocolsHostCell = new Cell();
			summaryUnrestrictedProtocolsHostCell = OfficeWordAPIUtil.CreateCell("# " + IL8NHelper._getstring(_category, "S21", "Unrestricted protocols"), HorizontalAlignmentType.Left, width: widths[0]);
			OfficeWordAPIUtil.CellIndentation(summaryUnrestrictedProtocolsHostCell, 1);
			Cell summaryUnrestrictedProtocolsProtocolCell = new Cell();
			summaryUnrestrictedProtocolsProtocolCell = OfficeWordAPIUtil.CreateCell(securityAssessment.summaryUnrestrictedProtocols.ToString() ?? "", HorizontalAlignmentType.Center, width: widths[1]);
			Row row10 = new Row();
			row10.Add(summaryUnrestrictedProtocolsHostCell);
			row10.Add(summaryUnrestrictedProtocolsProtocolCell);
			OfficeWordAPIUtil.AddRowToTable(table, row10, 1);

			Cell summarySitesControlsUserHostCell = new Cell();
			summarySitesControlsUserHostCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(_category, "S9", "User Controls"), HorizontalAlignmentType.Left, bold: true, width: widths[0]);
			OfficeWordAPIUtil.CellAlignment(summarySitesControlsUserHostCell, "center");
			Cell summarySitesControlsUserProtocolCell = new Cell();
			summarySitesControlsUserProtocolCell = OfficeWordAPIUtil.CreateCell("", HorizontalAlignmentType.Left, bold: true, width: widths[1]);
			row3.Add(summarySitesControlsUserHostCell);
			row3.Add(summarySitesControlsUserProtocolCell);
			OfficeWordAPIUtil.AddHeaderRowToTable(table, row3);
			OfficeWordAPIUtil.RowAddMargin(row3);

			Cell summaryPartiallyRestrictedSitesHostCell = new Cell();
			summaryPartiallyRestrictedSitesHostCell = OfficeWordAPIUtil.CreateCell("# " + IL8NHelper._getstring(_category, "S22", "Partially restricted sites"), HorizontalAlignmentType.Left, width: widths[0]);
			OfficeWordAPIUtil.CellIndentation(summaryPartiallyRestrictedSitesHostCell, 1);
			Cell summaryPartiallyRestrictedSitesProtocolCell = new Cell();
			summaryPartiallyRestrictedSitesProtocolCell = OfficeWordAPIUtil.CreateCell(securityAssessment.summaryPartiallyRestrictedSites.ToString() ?? "", HorizontalAlignmentType.Center, width: widths[1]);
			Row row11 = new Row();
			row11.Add(summaryPartiallyRestrictedSitesHostCell);
			row11.Add(summaryPartiallyRestrictedSitesProtocolCell);
			OfficeWordAPIUtil.AddRowToTable(table, row11, 1);

			Cell summaryUnrestrictedSitesHostCell = new Cell();
			summaryUnrestrictedSitesHostCell = OfficeWordAPIUtil.CreateCell("# " + IL8NHelper._getstring(_category, "S23", "Unrestricted sites"), HorizontalAlignmentType.Left, width: widths[0]);
			OfficeWordAPIUtil.CellIndentation(summaryUnrestrictedSitesHostCell, 1);
			Cell summaryUnrestrictedSitesProtocolCell = new Cell();
			summaryUnrestrictedSitesProtocolCell = OfficeWordAPIUtil.CreateCell(securityAssessment.summaryUnrestrictedSites.ToString() ?? "", HorizontalAlignmentType.Center, width: widths[1]);
			Row row12 = new Row();
			row12.Add(summaryUnrestrictedSitesHostCell);
			row12.Add(summaryUnrestrictedSitesProtocolCell);
			OfficeWordAPIUtil.AddRowToTable(table, row12, 1);

			// Text size is applied after all rows are in the table, then the table is appended to
			// the body.
			OfficeWordAPIUtil.TableTextSize(table);
			assessmentDoc.Body.Add(table);
		}

		/// <summary>
		/// Writes the introduction and up to three protocol tables, each behind its own template
		/// inclusion flag: Windows protocols, system management protocols and exploitable
		/// protocols. Each table shows only those listed ports found on at least one computer.
		/// </summary>
		public static void AddSystemLeakageSection(WordDocument assessmentDoc, SecurityAssessment securityAssessment, OutBoundSecurityReportVariables outBoundSecurityReportVariables) {
			// One list reused by every subsection; keys use the same "port / PROTOCOL" form as
			// protocolCommonNames.
			List<string> wantedPorts = new List<string>(); // wanted ports could include udp as well as tcp

			// The colon is part of the default text passed in; nothing is appended after the
			// template lookup.
			string paragraph1 = CustomReportHelperNA.GetCustomOrOriginalSectionText(outBoundSecurityReportVariables.customReportTemplate, "System Leakage", IL8NHelper._getstring(_category, "S24", "Users inside your network are able to access and transmit to the following ports and protocols") + ":");
			OfficeWordAPIUtil.AddParagraphPreserveNewlines(assessmentDoc, paragraph1);

			OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc, 1);

			if (CustomReportHelperNA.IncludeSection(outBoundSecurityReportVariables.customReportTemplate,  "Windows Protocols")) {
				string heading2 = "";
				string paragraph2 = "";
				// Fills heading2 and paragraph2 through ref with this subsection's template title
				// and text, or with the localized defaults given here.
				CustomReportHelperNA.GetSectionTitleAndText(outBoundSecurityReportVariables.customReportTemplate, ref heading2, ref paragraph2, "Windows Protocols", IL8NHelper._getstring(_category, "S25", "Windows Protocols"), 
					IL8NHelper._getstring(_category, "S26", "Internal Windows protocols in most cases should not be allowed to leave the local network."));

				OfficeWordAPIUtil.AddParagraphStyle(assessmentDoc, heading2, "Heading 3");
				OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
				OfficeWordAPIUtil.AddParagraphPreserveNewlines(assessmentDoc, paragraph2);
				OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc, 1);

				// No Clear is needed before this first block because the list was just created.
				wantedPorts.Add("135 / TCP");
				wantedPorts.Add("135 / UDP");
				wantedPorts.Add("137 / TCP");
				wantedPorts.Add("137 / UDP");
				wantedPorts.Add("138 / TCP");
				wantedPorts.Add("138 / UDP");
				wantedPorts.Add("139 / TCP");
				wantedPorts.Add("139 / UDP");
				wantedPorts.Add("445 / TCP");
				AddProtocolTable(assessmentDoc, securityAssessment, wantedPorts);
				OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc, 2);
			}

			if (CustomReportHelperNA.IncludeSection(outBoundSecurityReportVariables.customReportTemplate, "System Management Protocols")) {
				string heading4 = "";
				string paragraph4 = "";
				CustomReportHelperNA.GetSectionTitleAndText(outBoundSecurityReportVariables.customReportTemplate, ref heading4, ref paragraph4, "System Management Protocols", IL8NHelper._getstring(_category, "S27", "System Management Protocols"),
					IL8NHelper._getstring(_category, "S28", "The following protocols can be leaked externally to an unknown source on the Internet.  These protocols can convey security related information regarding network devices and be used to export configuration information."));

				OfficeWordAPIUtil.AddParagraphStyle(assessmentDoc, heading4, "Heading 3");
				OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc, 1);
				OfficeWordAPIUtil.AddParagraphPreserveNewlines(assessmentDoc, paragraph4);
				OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc, 1);

				// Clear is required: if the Windows Protocols block ran, the list still holds its
				// nine ports and they would be reported again here.
				wantedPorts.Clear();
				wantedPorts.Add("69 / UDP");
				wantedPorts.Add("161 / UDP");
				wantedPorts.Add("162 / UDP");
				wantedPorts.Add("514 / UDP");
				AddProtocolTable(assessmentDoc, securityAssessment, wantedPorts);
				OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc, 2);
			}

			if (CustomReportHelperNA.IncludeSection(outBoundSecurityReportVariables.customReportTemplate, "Exploitable Protocols")) {
				string heading5 = "";
				string paragraph5 = "";
				CustomReportHelperNA.GetSectionTitleAndText(outBoundSecurityReportVariables.customReportTemplate, ref heading5, ref paragraph5, "Exploitable Protocols", IL8NHelper._getstring(_category, "S29", "Exploitable Protocols"),
					IL8NHelper._getstring(_category, "S30", "The following protocols have been known to leak information or can be used to create \"phone home\" scenarios that may permit access to your internal network."));

				OfficeWordAPIUtil.AddParagraphStyle(assessmentDoc, heading5, "Heading 3");
				OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc, 1);
				OfficeWordAPIUtil.AddParagraphPreserveNewlines(assessmentDoc, paragraph5);
				OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc, 1);

				// Cleared for the same reason; the ten keys cover TCP ports 6660 to 6669.
				wantedPorts.Clear();
				wantedPorts.Add("6660 / TCP");
				wantedPorts.Add("6661 / TCP");
				wantedPorts.Add("6662 / TCP");
				wantedPorts.Add("6663 / TCP");
				wantedPorts.Add("6664 / TCP");
				wantedPorts.Add("6665 / TCP");
				wantedPorts.Add("6666 / TCP");
				wantedPorts.Add("6667 / TCP");
				wantedPorts.Add("6668 / TCP");
				wantedPorts.Add("6669 / TCP");
				AddProtocolTable(assessmentDoc, securityAssessment, wantedPorts);
				OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc, 2);
			}
		}

		/// <summary>
		/// Builds a three-column table of protocol, common name and end-points for the given port
		/// keys. A port with no listening computers gets no row; when no port has any, a single
		/// italic "No issues detected" row spans all columns. Example: with 139 / TCP on two
		/// computers and 445 / TCP on none, one row is written, naming both computers in its
		/// end-point cell.
		/// </summary>
		public static void AddProtocolTable(WordDocument assessmentDoc, SecurityAssessment securityAssessment, List<string> wantedPorts) {
			Table table = OfficeWordAPIUtil.BasicTable();

			int[] widths = { 15, 50, 35 };
			
			Paragraph[] paragraphs = new Paragraph[3];
			paragraphs[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(_category, "S31", "Protocol"), HorizontalAlignmentType.Left, true);
			paragraphs[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(_category, "S32", "Common Name"), HorizontalAlignmentType.Left, true);
			paragraphs[2] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(_category, "S33", "End Point(s)"), HorizontalAlignmentType.Left, true);
			Table table1 = table;
			Row row1 = OfficeWordAPIUtil.CreateHeaderRow(paragraphs, widths, "", table1);
			OfficeWordAPIUtil.CreateRowWithAligment(row1, "center", "");

			OfficeWordAPIUtil.RowAddMargin(row1);

			bool foundLeakage = false;
			foreach (string key in wantedPorts) {
				// Each key is passed unchanged to the assessment's lookup of computers with that
				// port listening.
				List<ComputerSecurityAssessment> computerSecurityAssessmentsWithPort = securityAssessment.GetComputersWithListeningPort(key);
				if (computerSecurityAssessmentsWithPort.Count < 1)
					continue;

				Row row2 = new Row();
				Cell cell1 = new Cell();
				cell1.Add(OfficeWordAPIUtil.CreateParagraph(key, HorizontalAlignmentType.Left));
				// Any port that reaches this point is a finding, so its text is colored red.
				OfficeWordAPIUtil.ColorCellText(cell1, "red");

				Cell cell2 = new Cell();
				string protocolCommonName = "";
				// A key missing from protocolCommonNames throws KeyNotFoundException, which is
				// swallowed, leaving an empty common name.
				try {
					protocolCommonName = protocolCommonNames[key];
				}
				catch { }
				cell2.Add(OfficeWordAPIUtil.CreateParagraph(protocolCommonName, HorizontalAlignmentType.Left));

				Cell cell3 = new Cell();
				// One paragraph per computer, in the order the lookup returned them, so the cell
				// grows by one line for each end-point.
				foreach (ComputerSecurityAssessment computerSecurityAssessment in computerSecurityAssessmentsWithPort) 
					cell3.Add(OfficeWordAPIUtil.CreateParagraph(computerSecurityAssessment.computerName, HorizontalAlignmentType.Left));

				row2.Add(cell1);
				row2.Add(cell2);
				row2.Add(cell3);
				OfficeWordAPIUtil.AddRowToTable(table, row2, 1);
				
				foundLeakage = true;
			}

			if (!foundLeakage) {
				Row row2 = new Row();
				Cell cell3 = new Cell();
				cell3.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(_category, "S34", "No issues detected"), HorizontalAlignmentType.Left, italic: true, bold: false, style: "tabletext"));
				// GridSpan 3 makes the message cell cover the whole row under the three header
				// columns.
				cell3.GridSpan = 3;
				row2.Add(cell3);
				OfficeWordAPIUtil.AddRowToTable(table, row2);
			}

			OfficeWordAPIUtil.TableTextSize(table);
			assessmentDoc.Body.Add(table);
		}

		/// <summary>
		/// Fills the shared map with 29 keys that cover every port the system leakage and system
		/// controls sections ask about. Dictionary.Add throws ArgumentException on a repeated key,
		/// so this must be called only while the map is empty, as GenerateAssessmentDocument
		/// checks.
		/// </summary>
		public static void LoadProtocolCommonNames() {
			protocolCommonNames.Add("21 / TCP", "FTP");
			protocolCommonNames.Add("25 / TCP", "SMTP");
			protocolCommonNames.Add("53 / TCP", "DNS");
			protocolCommonNames.Add("69 / UDP", "Trivial File Transfer Protocol (TFTP)");
			protocolCommonNames.Add("80 / TCP", "HTTP");
			protocolCommonNames.Add("123 / TCP", "NTP");
			protocolCommonNames.Add("135 / TCP", "MS RPC");
			protocolCommonNames.Add("135 / UDP", "MS RPC");
			protocolCommonNames.Add("137 / TCP", "NetBIOS/IP");
			protocolCommonNames.Add("137 / UDP", "NetBIOS/IP");
			protocolCommonNames.Add("138 / TCP", "NetBIOS/IP");
			protocolCommonNames.Add("138 / UDP", "NetBIOS/IP");
			protocolCommonNames.Add("139 / TCP", "NetBIOS/IP");
			protocolCommonNames.Add("139 / UDP", "NetBIOS/IP");
			protocolCommonNames.Add("161 / UDP", "Simple Network Management Protocol (SNMP)");
			protocolCommonNames.Add("162 / UDP", "Simple Network Management Protocol (SNMP)");
			protocolCommonNames.Add("443 / TCP", "HTTPS");
			protocolCommonNames.Add("445 / TCP", "SMB/IP");
			protocolCommonNames.Add("514 / UDP", "Syslog");
			protocolCommonNames.Add("6660 / TCP", "Internet Relay Chat (IRC)");
			protocolCommonNames.Add("6661 / TCP", "Internet Relay Chat (IRC)");
			protocolCommonNames.Add("6662 / TCP", "Internet Relay Chat (IRC)");
			protocolCommonNames.Add("6663 / TCP", "Internet Relay Chat (IRC)");
			protocolCommonNames.Add("6664 / TCP", "Internet Relay Chat (IRC)");
			protocolCommonNames.Add("6665 / TCP", "Internet Relay Chat (IRC)");
			protocolCommonNames.Add("6666 / TCP", "Internet Relay Chat (IRC)");
			protocolCommonNames.Add("6667 / TCP", "Internet Relay Chat (IRC)");
			protocolCommonNames.Add("6668 / TCP", "Internet Relay Chat (IRC)");
			protocolCommonNames.Add("6669 / TCP", "Internet Relay Chat (IRC)");
		}

		/// <summary>
		/// Writes the introduction and one analysis table for six TCP service ports, showing
		/// whether each is open on every computer or only on some.
		/// </summary>
		public static void AddSystemControlsSection(WordDocument assessmentDoc, SecurityAssessment securityAssessment, OutBoundSecurityReportVariables outBoundSecurityReportVariables) {
			List<string> wantedPorts = new List<string>(); // wanted ports could include udp as well as tcp

			string paragraph1 = CustomReportHelperNA.GetCustomOrOriginalSectionText(outBoundSecurityReportVariables.customReportTemplate, "System Controls", IL8NHelper._getstring(_category, "S35", "Some protocols should be highly restricted to systems which rely on them for their operation.  Granting access to more than one system (unless specifically designated to require the protocol) is not recommended.  The following table shows Internet-based protocols and highlights if these \"allow, but limit\" protocols are pervasive."));
			OfficeWordAPIUtil.AddParagraphPreserveNewlines(assessmentDoc, paragraph1);

			OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc, 1);

			wantedPorts.Add("21 / TCP");
			wantedPorts.Add("25 / TCP");
			wantedPorts.Add("53 / TCP");
			wantedPorts.Add("80 / TCP");
			wantedPorts.Add("123 / TCP");
			wantedPorts.Add("443 / TCP");
			AddProtocolWithAnalysisTable(assessmentDoc, securityAssessment, wantedPorts);
			OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc, 1);
		}

		/// <summary>
		/// Like AddProtocolTable with a fourth Analysis column. A port listening on as many
		/// computers as ComputerList holds is Unrestricted, with bold protocol text; otherwise it
		/// is Partially Restricted; both are red. Example: with 10 computers, 443 / TCP found on
		/// all 10 is Unrestricted, 25 / TCP found on 2 is Partially Restricted, and 21 / TCP found
		/// on none gets no row.
		/// </summary>
		public static void AddProtocolWithAnalysisTable(WordDocument assessmentDoc, SecurityAssessment securityAssessment, List<string> wantedPorts) {
			Table table = OfficeWordAPIUtil.BasicTable();

			int[] widths = { 15, 15, 45, 25 };
			Paragraph[] paragraphs = new Paragraph[4];
			paragraphs[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(_category, "S31", "Protocol"), HorizontalAlignmentType.Left, true);
			paragraphs[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(_category, "S32", "Common Name"), HorizontalAlignmentType.Left, true);
			paragraphs[2] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(_category, "S33", "End Point(s)"), HorizontalAlignmentType.Left, true);
			paragraphs[3] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(_category, "S36", "Analysis"), HorizontalAlignmentType.Left, true);
			Table table1 = table;
			Row row1 = OfficeWordAPIUtil.CreateHeaderRow(paragraphs, widths, "Center", table1);
			OfficeWordAPIUtil.CreateRowWithAligment(row1, "center", "");
			OfficeWordAPIUtil.RowAddMargin(row1);

			bool foundLeakage = false;
			foreach (string key in wantedPorts) {
				List<ComputerSecurityAssessment> computerSecurityAssessmentsWithPort = securityAssessment.GetComputersWithListeningPort(key);
				if (computerSecurityAssessmentsWithPort.Count < 1)
					continue;

				// Set when the port is on every computer; it drives both the bold protocol text
				// and the Analysis wording.
				bool protocolUnrestricted = false;
				Row row2 = new Row();
				Cell protocolCell = new Cell();
				// Only an exact count match counts as unrestricted; any other count is treated as
				// partially restricted.
				if (computerSecurityAssessmentsWithPort.Count == securityAssessment.ComputerList.Count) {
					protocolCell.Add(OfficeWordAPIUtil.CreateParagraph(key, HorizontalAlignmentType.Left, true));
					OfficeWordAPIUtil.ColorCellText(protocolCell, "red");
					protocolUnrestricted = true;
				}
				else {
					protocolCell.Add(OfficeWordAPIUtil.CreateParagraph(key, HorizontalAlignmentType.Left));
					OfficeWordAPIUtil.ColorCellText(protocolCell, "red");
				}

				Cell commonName = new Cell();
				string protocolCommonName = "";
				// ContainsKey guards the lookup; a missing key gives an empty name.
				if(protocolCommonNames.ContainsKey(key))
					protocolCommonName = protocolCommonNames[key];
				commonName.Add(OfficeWordAPIUtil.CreateParagraph(protocolCommonName, HorizontalAlignmentType.Left));

				Cell computerCell = new Cell();
				foreach (ComputerSecurityAssessment computerSecurityAssessment in computerSecurityAssessmentsWithPort)
					computerCell.Add(OfficeWordAPIUtil.CreateParagraph(computerSecurityAssessment.computerName, HorizontalAlignmentType.Left));

				Cell restrictionCell = new Cell();
				if (protocolUnrestricted) {
					restrictionCell.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(_category, "S37", "Unrestricted"), HorizontalAlignmentType.Left, true));
					OfficeWordAPIUtil.ColorCellText(restrictionCell, "red");
				}
				else {
					restrictionCell.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(_category, "S38", "Partially Restricted"), HorizontalAlignmentType.Left));
					OfficeWordAPIUtil.ColorCellText(restrictionCell, "red");
				}

				row2.Add(protocolCell);
				row2.Add(commonName);
				row2.Add(computerCell);
				row2.Add(restrictionCell);
				OfficeWordAPIUtil.AddRowToTable(table, row2, 1);
				foundLeakage = true;
			}

			if (!foundLeakage) {
				Row row2 = new Row();
				Cell cell3 = new Cell();
				cell3.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(_category, "S34", "No issues detected"), HorizontalAlignmentType.Left, italic: true, bold: false));
				// Spans all four columns.
				cell3.GridSpan = 4;
				row2.Add(cell3);
				OfficeWordAPIUtil.AddRowToTable(table, row2);
			}

			OfficeWordAPIUtil.TableTextSize(table);
			assessmentDoc.Body.Add(table);
		}

		/// <summary>
		/// Writes the wireless introduction and a table of distinct SSIDs with their security and a
		/// derived risk level. Networks from all scans and interfaces are merged by SSID, rows are
		/// sorted by name, and each row's text color follows its risk.
		/// </summary>
		public static void AddWirelessSection(WordDocument assessmentDoc, List<WifiScan> wifiScans, OutBoundSecurityReportVariables outBoundSecurityReportVariables) {
			// A null list is treated as empty, which leads to the "No wireless networks detected"
			// row.
			if (wifiScans == null) {
				wifiScans = new List<WifiScan>();
			}

			string paragraph1 = CustomReportHelperNA.GetCustomOrOriginalSectionText(outBoundSecurityReportVariables.customReportTemplate, "Wireless Access", IL8NHelper._getstring(_category, "S54", "Providing wireless access enables greater freedom within the workplace but can also pose potential security risks.  The following table shows detected wireless networks and has any possible security issues highlighted.  Some access points which are detected may not be a part of your network and their use should be discouraged as there is an inherent risk in connecting to foreign networks."));
			OfficeWordAPIUtil.AddParagraphPreserveNewlines(assessmentDoc, paragraph1);

			OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc, 1);

			Dictionary<string, WifiNetwork> ssidList = new Dictionary<string, WifiNetwork>();

			// The first network seen for an SSID wins; later entries with the same SSID, even with
			// other encryption, are ignored, so scan and interface order decides which details
			// appear.
			foreach (WifiScan wifiScan in wifiScans) {
				foreach (WifiInterface wifiInterface in wifiScan.interfaceList) {
					foreach (WifiNetwork wifiNetwork in wifiInterface.networkList) {
						if (!ssidList.ContainsKey(wifiNetwork.ssid))
							ssidList.Add(wifiNetwork.ssid, wifiNetwork);
					}
				}
			}

			// Four columns: SSID, Secured, Security (encryption type) and Risk Level.
			Table table = OfficeWordAPIUtil.BasicTable();
			int[] widths = { 55, 15, 15, 15 };

			Paragraph[] paragraphs = new Paragraph[4];
			paragraphs[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(_category, "S55", "SSID"), HorizontalAlignmentType.Left, bold: true);
			paragraphs[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(_category, "S56", "Secured"), HorizontalAlignmentType.Left, true);
			paragraphs[2] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(_category, "S57", "Security"), HorizontalAlignmentType.Left, true);
			paragraphs[3] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(_category, "S58", "Risk Level"), HorizontalAlignmentType.Left, true);
			OfficeWordAPIUtil.CreateHeaderRow(paragraphs, widths, "", table);

			Cell alertRiskTableCell = new Cell();

			string levelToText = "";
			List<string> networkSSIDNames = new List<string>();
			// Keys are copied to a list so they can be sorted; List.Sort with the default string
			// comparer follows the thread culture set for the report.
			foreach (string networkSSIDName in ssidList.Keys) {
				networkSSIDNames.Add(networkSSIDName);
			}
			networkSSIDNames.Sort();

			// With no networks, one italic message row spans all four columns.
			if (networkSSIDNames.Count == 0) {
				Row row3 = new Row();
				Cell emptyCell = new Cell();
				emptyCell.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(_category, "S59", "No wireless networks detected"), HorizontalAlignmentType.Left, italic: true, bold: false));
				emptyCell.GridSpan = 4;
				row3.Add(emptyCell);
				OfficeWordAPIUtil.AddRowToTable(table, row3);
			}
			else {
				foreach (string networkSSIDName in networkSSIDNames) {
					string displayNetworkSSIDName = networkSSIDName;
					// An empty SSID is shown as the "<blank>" placeholder.
					if (string.IsNullOrEmpty(displayNetworkSSIDName)) {
						displayNetworkSSIDName = "<blank>";
					}

					// Risk starts at Low for each network. An encryption type containing "open"
					// after lowercasing is High; otherwise one containing "wep" is Medium;
					// anything else stays Low. Example: "Open" gives High, "WEP" gives Medium,
					// "WPA2-Personal" gives Low. The "open" check runs first, so a type containing
					// both words is High.
					levelToText = IL8NHelper._getstring(_category, "S60", "Low");
					// levelOfAlert holds the fixed keys low, medium or high used for branching and
					// coloring, separate from the localized levelToText shown in the cell.
					string levelOfAlert = "low";
					if (ssidList[networkSSIDName].encryptionType.ToLower().IndexOf("open") >= 0) {
						levelToText = IL8NHelper._getstring(_category, "S61", "High");
						levelOfAlert = "high";
					}
					else if (ssidList[networkSSIDName].encryptionType.ToLower().IndexOf("wep") >= 0) {
						levelToText = IL8NHelper._getstring(_category, "S62", "Medium");
						levelOfAlert = "medium";
					}
					Row row3 = new Row();

					// The two branches build the same four cells; high rows pass true as the third
					// CreateParagraph argument in every cell, the position the header paragraphs
					// use for bold.
					if (levelOfAlert == "high") {
						Cell row3Cell1 = new Cell();
						// The "<blank>" placeholder is created with the fourth formatting flag
						// set, unlike a real SSID.
						if (displayNetworkSSIDName == "<blank>") {
							row3Cell1.Add(OfficeWordAPIUtil.CreateParagraph(displayNetworkSSIDName, HorizontalAlignmentType.Left, true, true, false));
							OfficeWordAPIUtil.ColorCellText(row3Cell1, levelOfAlert);
						}
						else {
							row3Cell1.Add(OfficeWordAPIUtil.CreateParagraph(displayNetworkSSIDName, HorizontalAlignmentType.Left, true, false, false));
							OfficeWordAPIUtil.ColorCellText(row3Cell1, levelOfAlert);
						}

						Cell row3Cell2 = new Cell();
						// The Secured column uses the literal Yes or No, not localized strings.
						row3Cell2.Add(OfficeWordAPIUtil.CreateParagraph(ssidList[networkSSIDName].securityEnabled ? "Yes" : "No", HorizontalAlignmentType.Left, true, false, false));
						OfficeWordAPIUtil.ColorCellText(row3Cell2, levelOfAlert);

						Cell row3Cell3 = new Cell();
						row3Cell3.Add(OfficeWordAPIUtil.CreateParagraph(ssidList[networkSSIDName].encryptionType, HorizontalAlignmentType.Left, true, false, false));
						OfficeWordAPIUtil.ColorCellText(row3Cell3, levelOfAlert);

						// alertRiskTableCell is reassigned for each row, so after the row is added
						// it still refers to that row's risk cell.
						alertRiskTableCell = new Cell();
						alertRiskTableCell.Add(OfficeWordAPIUtil.CreateParagraph(levelToText, HorizontalAlignmentType.Left, true, false, false));
						OfficeWordAPIUtil.ColorCellText(alertRiskTableCell, levelOfAlert);

						row3.Add(row3Cell1);
						row3.Add(row3Cell2);
						row3.Add(row3Cell3);
						row3.Add(alertRiskTableCell);
					}
					else {
						Cell row3Cell1 = new Cell();
						if (displayNetworkSSIDName == "<blank>") {
							row3Cell1.Add(OfficeWordAPIUtil.CreateParagraph(displayNetworkSSIDName, HorizontalAlignmentType.Left, false, true, false));
							OfficeWordAPIUtil.ColorCellText(row3Cell1, levelOfAlert);
						}
						else {
							row3Cell1.Add(OfficeWordAPIUtil.CreateParagraph(displayNetworkSSIDName, HorizontalAlignmentType.Left, false, false, false));
							OfficeWordAPIUtil.ColorCellText(row3Cell1, levelOfAlert);
						}

						Cell row3Cell2 = new Cell();
						row3Cell2.Add(OfficeWordAPIUtil.CreateParagraph(ssidList[networkSSIDName].securityEnabled ? "Yes" : "No", HorizontalAlignmentType.Left, false, false, false));
						OfficeWordAPIUtil.ColorCellText(row3Cell2, levelOfAlert);

						Cell row3Cell3 = new Cell();
						row3Cell3.Add(OfficeWordAPIUtil.CreateParagraph(ssidList[networkSSIDName].encryptionType, HorizontalAlignmentType.Left, false, false, false));
						OfficeWordAPIUtil.ColorCellText(row3Cell3, levelOfAlert);

						alertRiskTableCell = new Cell();
						alertRiskTableCell.Add(OfficeWordAPIUtil.CreateParagraph(levelToText, HorizontalAlignmentType.Left, false, false, false));
						OfficeWordAPIUtil.ColorCellText(alertRiskTableCell, levelOfAlert);

						row3.Add(row3Cell1);
						row3.Add(row3Cell2);
						row3.Add(row3Cell3);
						row3.Add(alertRiskTableCell);
					}

					OfficeWordAPIUtil.AddRowToTable(table, row3, 1);

					// Colors the risk cell again with SetCellTextColor after ColorCellText above;
					// each of the three branches passes the same value as levelOfAlert.
					if (levelOfAlert == "low") {
						OfficeWordAPIUtil.SetCellTextColor(alertRiskTableCell, "low");
					}
					else if (levelOfAlert == "medium") {
						OfficeWordAPIUtil.SetCellTextColor(alertRiskTableCell, "medium");
					}
					else if (levelOfAlert == "high") {
						OfficeWordAPIUtil.SetCellTextColor(alertRiskTableCell, "high");
					}
				}
			}

			// Text size is applied after all rows are in, then the table is appended to the body.
			OfficeWordAPIUtil.TableTextSize(table);
			assessmentDoc.Body.Add(table);
		}
	}
}
