/*
 * Builds the Word-report section on services, protocols and ports for a compliance survey. It
 * chooses localized verdict texts, finds the named survey, and writes one external-IP table per
 * category: GDPR surveys use the table builders here, and other surveys use
 * AddExternalIpTableReportModernization. The builders read each row's port/protocol,
 * justification, protocol-secure and feature-documented cells, colour failing cells red, and set
 * ref flags that are shared across every category in one call.
 * BusinessJustificationReportModernization then turns those flags into red warnings or compliant
 * paragraphs. TranslationsExteral maps raw yes/no cell text to localized strings so the builders
 * can compare the two.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using System;
using System.Collections.Generic;

namespace NetworkAssessment.Reports
{
	public partial class ComplianceHelper
	{
		/// <summary>
		/// Writes the tables and verdict paragraphs for the first survey titled surveyName. If
		/// there is no such survey, it returns before touching doc or the ref flags. This method
		/// only sets hasIssues to true and areMitigated to false and never reverses either, so a
		/// caller can collect results from several sections into the same two variables.
		/// </summary>
		public static void BusinessJustificationReportModernization(
		  WordDocument doc,
		  List<Survey.Model.Survey> surveys,
		  string surveyName,
		  Survey.Model.Survey.InFormModule module,
		  ref bool hasIssues,
		  ref bool areMitigated,
		  bool reduceTableTextSizeForCmmc = false)
		{
			// These are the Section1_1_6 texts. Any module other than PCI or GDPR keeps them. The
			// PCI branch reloads the same keys under the same title.
			var title = "Section1_1_6";
			var IL8NHelper = global::NetworkAssessment.IL8N.IL8NHelper._getstring(title, "S10", "One or more services, protocols or ports in use have been implemented and are not documented within the standards, or the business justification has not been clearly specified. Please remediate immediately; attention is required.");
			var IL8NHelper2 = global::NetworkAssessment.IL8N.IL8NHelper._getstring(title, "S11", "All services, protocols or ports that are in use and/or implemented have been examined and confirmed as being compliant with the configuration standards as defined and are justified for use by a specified business reason in compliance with the policies and procedures.");
			var IL8NHelper3 = global::NetworkAssessment.IL8N.IL8NHelper._getstring(title, "S12", "One or more insecure services have not been identified and/or one or more service's security features have not been implemented. Please remediate immediately; attention is required.");
			var IL8NHelper4 = global::NetworkAssessment.IL8N.IL8NHelper._getstring(title, "S13", "All insecure services have been identified and each service's security features have been documented in compliance with the requirement.");

			if(module == Survey.Model.Survey.InFormModule.PCI)
			{
				title = "Section1_1_6";

				IL8NHelper = global::NetworkAssessment.IL8N.IL8NHelper._getstring(title, "S10", "One or more services, protocols or ports in use have been implemented and are not documented within the standards, or the business justification has not been clearly specified. Please remediate immediately; attention is required.");
				IL8NHelper2 = global::NetworkAssessment.IL8N.IL8NHelper._getstring(title, "S11", "All services, protocols or ports that are in use and/or implemented have been examined and confirmed as being compliant with the configuration standards as defined and are justified for use by a specified business reason in compliance with the policies and procedures.");
				IL8NHelper3 = global::NetworkAssessment.IL8N.IL8NHelper._getstring(title, "S12", "One or more insecure services have not been identified and/or one or more service's security features have not been implemented. Please remediate immediately; attention is required.");
				IL8NHelper4 = global::NetworkAssessment.IL8N.IL8NHelper._getstring(title, "S13", "All insecure services have been identified and each service's security features have been documented in compliance with the requirement.");
			}
			else if(module == Survey.Model.Survey.InFormModule.GDPR)
			{
				// GDPR texts come from a different resource title with keys S306 to S309.
				title = "GDPR Evidence Of Compliance";

				IL8NHelper = global::NetworkAssessment.IL8N.IL8NHelper._getstring(title, "S306", "One or more services, protocols or ports in use have been implemented and are not documented within the standards, or the business justification has not been clearly specified. Please remediate immediately attention is required.");
				IL8NHelper2 = global::NetworkAssessment.IL8N.IL8NHelper._getstring(title, "S307", "All services, protocols or ports that are in use and/or implemented have been examined and confirmed as being compliant with the configuration standards as defined and are justified for use by a specified business reason in compliance with the policies and procedures.");
				IL8NHelper3 = global::NetworkAssessment.IL8N.IL8NHelper._getstring(title, "S308", "One or more insecure services have not been identified and/or one or more service's security features have not been implemented. Please remediate immediately attention is required.");
				IL8NHelper4 = global::NetworkAssessment.IL8N.IL8NHelper._getstring(title, "S309", "All insecure services have been identified and each service's security features have been documented in compliance with the requirement.");
			}

			Survey.Model.Survey firstSurveyWithTitle = SurveyHelper.GetFirstSurveyWithTitle(surveys, surveyName);
			if(firstSurveyWithTitle == null)
				return;
			// allMeetStandards starts true and the builders can only clear it. hasUndocumented and
			// haveInsecure start false and can only be set. So a single failing row in any
			// category decides the verdict for the whole survey.
			var allMeetStandards = true;
			var hasUndocumented = false;
			var haveInsecure = false;
			for(var index = 0 ; index < firstSurveyWithTitle.Categories.Count ; ++index)
			{
				var c = firstSurveyWithTitle.Categories[index];
				// A blank paragraph separates consecutive categories, with none before the first.
				if(index != 0)
					global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddEmptyParagraph(doc);
				// The branch depends on the found survey's own Module, not on the module argument.
				// The module argument is passed only to the non-GDPR builder.
				if(firstSurveyWithTitle.Module == Survey.Model.Survey.InFormModule.GDPR)
				{
					// The GDPR builder writes its heading into doc itself but returns the table
					// unattached, so the table must be added straight afterwards to sit under that
					// heading. hasUndocumented is bound to the builder's missingJustification
					// parameter.
					var gdprTable = NetworkAssessment.Reports.ComplianceHelper.AddGDPRExternalIpTableReportModernization(doc, c, ref allMeetStandards, ref hasUndocumented, ref haveInsecure, reduceTableTextSizeForCmmc);
					doc.Body.Add(gdprTable);
					OfficeWordAPIUtil.AddEmptyParagraph(doc);
				}
				else
					NetworkAssessment.Reports.ComplianceHelper.AddExternalIpTableReportModernization(doc, c, ref allMeetStandards, ref hasUndocumented, ref haveInsecure, module);
			}
			// Set when a row lacks a justification and its protocol is marked insecure. In that
			// case the red S10/S306 warning is written and the caller's flags are marked failed.
			if(hasUndocumented)
			{
				OfficeWordAPIUtil.AddEmptyParagraph(doc);
				var paragraph = OfficeWordAPIUtil.CreateParagraph(IL8NHelper, (HorizontalAlignmentType)4, false, false, false);
				OfficeWordAPIUtil.SetParagraphTextColor(paragraph, "red");
				doc.Body.Add(paragraph);
				// OR-ing with true always yields true.
				hasIssues = hasIssues | true;
				areMitigated = false;
			}
			// If every documented-feature check held, the compliant S11/S307 text is written.
			// Otherwise the red S12/S308 warning is written and the flags are marked failed.
			if(allMeetStandards)
			{
				OfficeWordAPIUtil.AddEmptyParagraph(doc);
				OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper2, (HorizontalAlignmentType)4, true, false, false);
			}
			else
			{
				OfficeWordAPIUtil.AddEmptyParagraph(doc);
				var paragraph = OfficeWordAPIUtil.CreateParagraph(IL8NHelper3, (HorizontalAlignmentType)4, false, false, false);
				OfficeWordAPIUtil.SetParagraphTextColor(paragraph, "red");
				doc.Body.Add(paragraph);
				hasIssues = hasIssues | true;
				areMitigated = false;
			}
			// The closing S13/S309 statement appears only when at least one protocol was marked
			// insecure and allMeetStandards is still true. Example: one row with secure "no" and
			// feature "yes" gives haveInsecure true and allMeetStandards true, so the text is
			// written. With no insecure rows it is skipped.
			if(!(haveInsecure & allMeetStandards))
				return;
			OfficeWordAPIUtil.AddEmptyParagraph(doc);
			OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper4, (HorizontalAlignmentType)4, true, false, false);
		}

		/// <summary>
		/// Adds a localized "No entries." row when the table's content count is exactly 1, which
		/// for these builders means only the header row is present.
		/// </summary>
		public static void AddNoEntriesRowToTableIfEmpty(WordDocument doc, Table table)
		{
			var title = "GDPR Evidence Of Compliance";
			var IL8NHelper = global::NetworkAssessment.IL8N.IL8NHelper._getstring(title, "S225", "No entries.");
			if(table.Content.Count != 1)
				return;
			OfficeWordAPIUtil.AddRowToTableNoEntriesCustom(table, OfficeWordAPIUtil.DefaultTableFontSize, IL8NHelper);
		}

		/// <summary>
		/// Writes a Heading 3 "External IP Address: &lt;category name&gt;" and a blank paragraph
		/// into doc, then builds and returns a four-column table (port/protocol, justification,
		/// protocol secure, feature documented) without adding it to doc. The ref flags are only
		/// ever set or cleared in the failing direction, so they carry over across calls.
		/// </summary>
		public static Independentsoft.Office.Word.Tables.Table AddGDPRExternalIpTable(
		  WordDocument doc,
		  NetworkAssessment.Survey.Model.Category c,
		  ref bool allDocumentedAndSecure,
		  ref bool missingJustification,
		  ref bool haveInsecure,
		  bool reduceTableTextSizeForCmmc = false)
		{
			var title = "GDPR Evidence Of Compliance";
			var IL8NHelper = global::NetworkAssessment.IL8N.IL8NHelper._getstring(title, "S310", "External IP Address:");
			var IL8NHelper2 = global::NetworkAssessment.IL8N.IL8NHelper._getstring(title, "S311", "Port/Protocol");
			var IL8NHelper3 = global::NetworkAssessment.IL8N.IL8NHelper._getstring(title, "S312", "Business Justification");
			var IL8NHelper4 = global::NetworkAssessment.IL8N.IL8NHelper._getstring(title, "S313", "Protocol Secure");
			var IL8NHelper5 = global::NetworkAssessment.IL8N.IL8NHelper._getstring(title, "S314", "Security Feature Documented");
			var documented = global::NetworkAssessment.IL8N.IL8NHelper._getstring(title, "S315", "Documented");
			var undocumented = global::NetworkAssessment.IL8N.IL8NHelper._getstring(title, "S316", "Undocumented");
			var IL8NHelper8 = global::NetworkAssessment.IL8N.IL8NHelper._getstring(title, "S317", "No justification provided");
			var yes = global::NetworkAssessment.IL8N.IL8NHelper._getstring(title, "S318", "yes");
			var no = global::NetworkAssessment.IL8N.IL8NHelper._getstring(title, "S319", "no");
			OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper + " " + c.Name, "Heading 3");
			OfficeWordAPIUtil.AddEmptyParagraph(doc);
			var table1 = OfficeWordAPIUtil.BasicTable();
			// Relative widths for the four columns; they sum to 100.
			var cellWidths = new int[4] { 20, 41, 14, 25 };
			var cell1 = OfficeWordAPIUtil.CreateCell(IL8NHelper2, (HorizontalAlignmentType)4, true, false, false, cellWidths[0], "center");
			var cell2 = OfficeWordAPIUtil.CreateCell(IL8NHelper3, (HorizontalAlignmentType)4, true, false, false, cellWidths[1], "center");
			var cell3 = OfficeWordAPIUtil.CreateCell(IL8NHelper4, (HorizontalAlignmentType)4, true, false, false, cellWidths[2], "center");
			var cell4 = OfficeWordAPIUtil.CreateCell(IL8NHelper5, (HorizontalAlignmentType)4, true, false, false, cellWidths[3], "center");
			var row1 = new Row();
			row1.Add(cell1);
			row1.Add(cell2);
			row1.Add(cell3);
			row1.Add(cell4);
			Row headerRow = OfficeWordAPIUtil.AddHeaderRowToTable(table1, row1, 0);
			OfficeWordAPIUtil.RowAddMargin(headerRow);
			// Every row must have at least three cells with non-null values, because columns 0 to
			// 2 are read unconditionally.
			foreach(Topic topic in c.Topics)
			{
				foreach(InformTableRow row2 in topic.Table.Rows)
				{
					var cell5 = OfficeWordAPIUtil.CreateCell(row2.Cells[0].Value.ToString(), (HorizontalAlignmentType)4, false, false, false, cellWidths[0], "");
					var cell6 = new Cell();
					var cell7 = new Cell();
					// When the justification is blank, the row says "No justification provided" in
					// red. Only a secure value of "no" also colours the secure cell red and sets
					// missingJustification. A blank justification with a secure value that is
					// neither yes nor no leaves both cells empty.
					if(string.IsNullOrWhiteSpace(row2.Cells[1].Value.ToString()) && NetworkAssessment.Reports.ComplianceHelper.TranslationsExteral(row2.Cells[2].Value.ToString().ToLower(), title) == yes)
					{
						cell6 = OfficeWordAPIUtil.CreateCell(IL8NHelper8, (HorizontalAlignmentType)4, false, false, false, cellWidths[1], "", "red");
						cell7 = OfficeWordAPIUtil.CreateCell(row2.Cells[2].Value.ToString(), (HorizontalAlignmentType)4, false, false, false, cellWidths[2], "", "");
					}
					else if(string.IsNullOrWhiteSpace(row2.Cells[1].Value.ToString()) && NetworkAssessment.Reports.ComplianceHelper.TranslationsExteral(row2.Cells[2].Value.ToString().ToLower(), title) == no)
					{
						cell6 = OfficeWordAPIUtil.CreateCell(IL8NHelper8, (HorizontalAlignmentType)4, false, false, false, cellWidths[1], "", "red");
						cell7 = OfficeWordAPIUtil.CreateCell(row2.Cells[2].Value.ToString(), (HorizontalAlignmentType)4, false, false, false, cellWidths[2], "", "red");
						missingJustification = true;
					}
					// A non-blank justification overrides both branches above, and the secure cell
					// stays uncoloured even when it reads "no".
					if(!string.IsNullOrWhiteSpace(row2.Cells[1].Value.ToString()))
					{
						cell6 = OfficeWordAPIUtil.CreateCell(row2.Cells[1].Value.ToString(), (HorizontalAlignmentType)4, false, false, false, cellWidths[1], "", "");
						cell7 = OfficeWordAPIUtil.CreateCell(row2.Cells[2].Value.ToString(), (HorizontalAlignmentType)4, false, false, false, cellWidths[2], "", "");
					}
					// This is checked for every row, whether or not a justification is present.
					// Once set, it stays true for the rest of this call and for later categories.
					if(NetworkAssessment.Reports.ComplianceHelper.TranslationsExteral(row2.Cells[2].Value.ToString().ToLower(), title) == no)
						haveInsecure = true;
					var cell8 = new Cell();
					// Rows with only three cells get an empty fourth cell and never clear
					// allDocumentedAndSecure.
					if(row2.Cells.Count > 3)
					{
						var str = NetworkAssessment.Reports.ComplianceHelper.TranslationsExteral(row2.Cells[3].Value.ToString().ToLower(), title);
						if(str.Equals(yes))
							cell8 = OfficeWordAPIUtil.CreateCell(documented, (HorizontalAlignmentType)4, false, false, false, cellWidths[3], "");
						else
						{
							cell8 = OfficeWordAPIUtil.CreateCell(undocumented, (HorizontalAlignmentType)4, false, false, false, cellWidths[3], "", "red");
							// haveInsecure is cumulative, so an undocumented feature on a secure
							// row still clears the flag if any earlier row was insecure. Example:
							// row 1 has secure "no" and feature "yes"; row 2 has secure "yes" and
							// feature "no". The flag becomes false at row 2. Any value other than
							// yes, including blank, counts as undocumented.
							if(haveInsecure)
								allDocumentedAndSecure = false;
						}
					}
					var row3 = new Row();
					row3.Add(cell5);
					row3.Add(cell6);
					row3.Add(cell7);
					row3.Add(cell8);
					OfficeWordAPIUtil.AddRowToTable(table1, row3, 1);
				}
				// Runs after each topic. Once the no-entries row exists the count is no longer 1,
				// so the row is added at most once. If the category has no topics, neither the
				// no-entries row nor the table style is applied.
				NetworkAssessment.Reports.ComplianceHelper.AddNoEntriesRowToTableIfEmpty(doc, table1);
				OfficeWordAPIUtil.ApplyTableStyle(table1, 0, true, 0);
			}
			// Text is shrunk only when the caller asks for it.
			if(reduceTableTextSizeForCmmc)
				OfficeWordAPIUtil.TableTextSize(table1);
			return table1;
		}

		/// <summary>
		/// Uses the same row rules and flag updates as AddGDPRExternalIpTable. The differences: the
		/// table, header and rows are built through ReportModernUtil with
		/// ReportModernizationTableType, no header margin or ApplyTableStyle is applied, and the
		/// text size is reduced on every call whatever reduceTableTextSizeForCmmc holds.
		/// </summary>
		public static Independentsoft.Office.Word.Tables.Table AddGDPRExternalIpTableReportModernization(
		  WordDocument doc,
		  NetworkAssessment.Survey.Model.Category c,
		  ref bool allDocumentedAndSecure,
		  ref bool missingJustification,
		  ref bool haveInsecure,
		  bool reduceTableTextSizeForCmmc = false)
		{
			var title = "GDPR Evidence Of Compliance";
			var IL8NHelper = global::NetworkAssessment.IL8N.IL8NHelper._getstring(title, "S310", "External IP Address:");
			var IL8NHelper2 = global::NetworkAssessment.IL8N.IL8NHelper._getstring(title, "S311", "Port/Protocol");
			var IL8NHelper3 = global::NetworkAssessment.IL8N.IL8NHelper._getstring(title, "S312", "Business Justification");
			var IL8NHelper4 = global::NetworkAssessment.IL8N.IL8NHelper._getstring(title, "S313", "Protocol Secure");
			var IL8NHelper5 = global::NetworkAssessment.IL8N.IL8NHelper._getstring(title, "S314", "Security Feature Documented");
			var documented = global::NetworkAssessment.IL8N.IL8NHelper._getstring(title, "S315", "Documented");
			var undocumented = global::NetworkAssessment.IL8N.IL8NHelper._getstring(title, "S316", "Undocumented");
			var IL8NHelper8 = global::NetworkAssessment.IL8N.IL8NHelper._getstring(title, "S317", "No justification provided");
			var yes = global::NetworkAssessment.IL8N.IL8NHelper._getstring(title, "S318", "yes");
			var no = global::NetworkAssessment.IL8N.IL8NHelper._getstring(title, "S319", "no");
			OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper + " " + c.Name, "Heading 3");
			OfficeWordAPIUtil.AddEmptyParagraph(doc);
			var table1 = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType, -1, -1);
			var cellWidths = new int[4] { 20, 41, 14, 25 };
			var cell1 = OfficeWordAPIUtil.CreateCell(IL8NHelper2, (HorizontalAlignmentType)4, true, false, false, cellWidths[0], "center");
			var cell2 = OfficeWordAPIUtil.CreateCell(IL8NHelper3, (HorizontalAlignmentType)4, true, false, false, cellWidths[1], "center");
			var cell3 = OfficeWordAPIUtil.CreateCell(IL8NHelper4, (HorizontalAlignmentType)4, true, false, false, cellWidths[2], "center");
			var cell4 = OfficeWordAPIUtil.CreateCell(IL8NHelper5, (HorizontalAlignmentType)4, true, false, false, cellWidths[3], "center");
			var row1 = new Row();
			row1.Add(cell1);
			row1.Add(cell2);
			row1.Add(cell3);
			row1.Add(cell4);
			// In this variant the header row goes through ReportModernUtil rather than
			// AddHeaderRowToTable plus RowAddMargin.
			ReportModernUtil.AddHeaderRowToTableReportModernization(table1, row1, 0, OfficeWordAPIUtil.ReportModernizationTableType, true, false, null, -1, -1, false);
			foreach(Topic topic in c.Topics)
			{
				foreach(InformTableRow row2 in topic.Table.Rows)
				{
					var cell5 = OfficeWordAPIUtil.CreateCell(row2.Cells[0].Value.ToString(), (HorizontalAlignmentType)4, false, false, false, cellWidths[0], "");
					var cell6 = new Cell();
					var cell7 = new Cell();
					// Same blank-justification rules as the classic builder: red "No justification
					// provided", and a red secure cell plus missingJustification only when the
					// secure value is "no".
					if(string.IsNullOrWhiteSpace(row2.Cells[1].Value.ToString()) && NetworkAssessment.Reports.ComplianceHelper.TranslationsExteral(row2.Cells[2].Value.ToString().ToLower(), title) == yes)
					{
						cell6 = OfficeWordAPIUtil.CreateCell(IL8NHelper8, (HorizontalAlignmentType)4, false, false, false, cellWidths[1], "", "red");
						cell7 = OfficeWordAPIUtil.CreateCell(row2.Cells[2].Value.ToString(), (HorizontalAlignmentType)4, false, false, false, cellWidths[2], "", "");
					}
					else if(string.IsNullOrWhiteSpace(row2.Cells[1].Value.ToString()) && NetworkAssessment.Reports.ComplianceHelper.TranslationsExteral(row2.Cells[2].Value.ToString().ToLower(), title) == no)
					{
						cell6 = OfficeWordAPIUtil.CreateCell(IL8NHelper8, (HorizontalAlignmentType)4, false, false, false, cellWidths[1], "", "red");
						cell7 = OfficeWordAPIUtil.CreateCell(row2.Cells[2].Value.ToString(), (HorizontalAlignmentType)4, false, false, false, cellWidths[2], "", "red");
						missingJustification = true;
					}
					if(!string.IsNullOrWhiteSpace(row2.Cells[1].Value.ToString()))
					{
						cell6 = OfficeWordAPIUtil.CreateCell(row2.Cells[1].Value.ToString(), (HorizontalAlignmentType)4, false, false, false, cellWidths[1], "", "");
						cell7 = OfficeWordAPIUtil.CreateCell(row2.Cells[2].Value.ToString(), (HorizontalAlignmentType)4, false, false, false, cellWidths[2], "", "");
					}
					// Sticky across rows and categories, exactly as in the classic builder.
					if(NetworkAssessment.Reports.ComplianceHelper.TranslationsExteral(row2.Cells[2].Value.ToString().ToLower(), title) == no)
						haveInsecure = true;
					var cell8 = new Cell();
					if(row2.Cells.Count > 3)
					{
						var str = NetworkAssessment.Reports.ComplianceHelper.TranslationsExteral(row2.Cells[3].Value.ToString().ToLower(), title);
						if(str.Equals(yes))
							cell8 = OfficeWordAPIUtil.CreateCell(documented, (HorizontalAlignmentType)4, false, false, false, cellWidths[3], "");
						else
						{
							cell8 = OfficeWordAPIUtil.CreateCell(undocumented, (HorizontalAlignmentType)4, false, false, false, cellWidths[3], "", "red");
							// Depends on haveInsecure from any earlier row, not just this one.
							if(haveInsecure)
								allDocumentedAndSecure = false;
						}
					}
					var row3 = new Row();
					row3.Add(cell5);
					row3.Add(cell6);
					row3.Add(cell7);
					row3.Add(cell8);
					ReportModernUtil.AddRowToTableReportModernization(table1, row3, 1, OfficeWordAPIUtil.ReportModernizationTableType, -1, -1, false, -1, "");
				}
				// At most one no-entries row, and only when the category has at least one topic.
				NetworkAssessment.Reports.ComplianceHelper.AddNoEntriesRowToTableIfEmpty(doc, table1);
			}
			// Always applied here; the reduceTableTextSizeForCmmc argument does not affect this
			// variant.
			OfficeWordAPIUtil.TableTextSize(table1);
			return table1;
		}

		/// <summary>
		/// Matches interString exactly and case-sensitively; any other input, including padded
		/// text, returns "". The builders lowercase their input, so from them only the "yes" and
		/// "no" cases can match. Those cases return the same localized strings the builders load as
		/// yes and no, so raw "yes" or "no" cell text compares equal in any language.
		/// </summary>
		public static string TranslationsExteral(string interString, string category)
		{
			var str = "";
			switch(interString)
			{
				case "yes":
					str = global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S318", "yes");
					break;
				case "no":
					str = global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S319", "no");
					break;
				case "Yes":
					str = global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S207", "Yes");
					break;
				case "No":
					str = global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S338", "No");
					break;
			}
			return str;
		}
	}
}
