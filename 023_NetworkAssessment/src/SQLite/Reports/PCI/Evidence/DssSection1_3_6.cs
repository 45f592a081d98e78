/*
 * Appends the report section on permitting only established connections into the network:
 * bookmark, heading and bordered requirement block, then findings that need both the verification
 * questionnaire and the compensating controls worksheet. Each CDEFWCFG component not answered NO
 * is paired, through its tag, with its CDEFWCFG-STATEFUL follow-up answer. These pairs fill a
 * two-column table. A NO stateful answer yields a red remediation paragraph, or the worksheet text
 * when a CCW_1_3_6 response exists; otherwise a compliance statement follows. With no components
 * the section ends with "No configurations available."
 */
using System;
using System.Collections.Generic;
using Independentsoft.Office;
using Independentsoft.Office.Word;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.SQLite.Reports.PCI.Evidence;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.Survey.Builders;
using NetworkAssessment.Survey.Builders.PCI;

namespace NetworkAssessment.SQLite.Reports.PCI.Evidence
{
    // Requirement 1.3.5
    public static class DssSection1_3_6
	{
		public static void AddReportSection(WordDocument doc, List<Survey.Model.Survey> surveys, AssessmentData ad)
		{
			OfficeApiUtil.AddBookmark("Section2.1.2.4", doc);
			OfficeApiUtil.AddParagraph(doc, "2.1.2.4 Permit only \"established\" connections into the network", "Heading41", PciEvidence._defaultFontName);

            //================================================
            // DSS Reqmnt 1.3.5
            //================================================

            List<Paragraph> dssBlock = new List<Paragraph>();
            Paragraph p = OfficeApiUtil.GetPCiDssRequirementParagraph("1.3.5", "Permit only \"established\" connections into the network.", PciEvidence._defaultFontName, 22);
            dssBlock.Add(p);
            // finish section
            OfficeApiUtil.AddBorderedTextBlock(doc, dssBlock);
            OfficeApiUtil.AddEmptyParagraph(doc);


			//************
			//Section2 Findings
			//************
			Survey.Model.Survey sVerifyQ = SurveyHelper.GetFirstSurveyWithTitle(surveys, PciConstants.TITLE_VERIFYQ);
			Survey.Model.Survey sCCW = SurveyHelper.GetFirstSurveyWithTitle(surveys, PciConstants.TITLE_COMPENSATINGCONTROLSWORKSHEET);
			// If either survey is missing, only the heading and requirement block are written.
			if (sVerifyQ == null || sCCW == null)
				return;

			//CCW - Topic id = CCW_1_3_6
			bool bCCW = false;
			string CCWvalue = string.Empty;

			// The break means only the first CCW_1_3_6 topic is read; bCCW is true when its
			// response is non-empty, and CCWvalue is later printed verbatim as the compensating
			// control.
			foreach (Topic ccw in SurveyHelper.GetTopicWithId(sCCW, "CCW_1_3_6"))
			{
				bCCW = !String.IsNullOrEmpty(ccw.Response);
				CCWvalue = ccw.Response;
				break;
			}



			//Table - Topic id = CDEFWCFG
			List<Topic> lstTopics = SurveyHelper.GetTopicWithId(sVerifyQ, "CDEFWCFG");		
			// Keyed by the component topic's first tag, with the stateful inspection answer as
			// value; for a repeated tag the first answer found is kept.
			Dictionary<string, string> lstTopicHardCopy = new Dictionary<string, string>();

			foreach (Topic t in lstTopics)
			{
				// Any answer other than NO (compared in upper case) includes the component, so
				// "no" is left out while "Yes" or an empty answer is kept.
				if (t.Response.ToUpper() != "NO")
				{
					string tag = t.Tags[0];
					// The follow-up is found by the same tag, and only the Response of the first
					// match is stored.
					List<Topic> topics = SurveyHelper.GetTopicOrFollowupTopicWithIdAndTag(sVerifyQ, "CDEFWCFG-STATEFUL", tag);
					if (!lstTopicHardCopy.ContainsKey(tag))
					{
						lstTopicHardCopy.Add(tag, topics[0].Response);
					}
				}

			}

			if (lstTopicHardCopy.Count > 0)
			{
				//Table
				Table table = new Table(StandardBorderStyle.SmallGrid);
				// The table spans 66 percent of the page, split between two columns sized 34 and
				// 33.
				table.Width = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Percent, 66);
				table.CellLeftMargin = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Fixed, 50);
				table.CellRightMargin = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Fixed, 50);
				table.Layout = TableLayout.AutoFit;

				//Table
				int[] lstTdSize = new int[] { 34, 33 };
				Row headerRow = OfficeApiUtil.AddRowToTable(table, new string[] { "System Component Name", "Stateful Inspection Activated?"}, HorizontalAlignmentType.Justify, PciEvidence._defaultFontName, 22, false, false, lstTdSize);
                OfficeApiUtil.AddTableHeadingRowRepeat(headerRow);

				//Table
				HorizontalAlignmentType[] horiz = new HorizontalAlignmentType[]  {HorizontalAlignmentType.Justify, HorizontalAlignmentType.Justify};
				string[] fontname = new string[] { PciEvidence._defaultFontName, PciEvidence._defaultFontName};
				int[] fontsize = new int[] {22,22};
				// Both flag arrays default to false, so data rows are neither bold nor italic.
				bool[] lstTopicIsBold = new bool[2];
				bool[] lstTopicIsItalic = new bool[2];
				bool bStar = false;

				foreach (var item in lstTopicHardCopy)
				{
					// Components whose stateful answer is null are skipped, so the table can hold
					// only its header while a verdict is still written.
					if (item.Value == null)
						continue;

					// A single NO answer among the rows is enough to switch to the non-compliant
					// verdicts below.
					if (item.Value.ToUpper() == "NO")
						bStar = true;
					
					//Table
					Row tr = OfficeApiUtil.AddRowToTable(table, new string[]{item.Key, item.Value}, horiz, fontname, fontsize, lstTopicIsBold, lstTopicIsItalic, lstTdSize);
				}
                
                // Apply new Style to table
                PciEvidence.ApplyBlueTableStyle(table);

				doc.Body.Add(table);
                OfficeApiUtil.AddEmptyParagraph(doc);
		

				if (bStar == true)
				{
					// No worksheet response for CCW_1_3_6 means no compensating control, so the
					// remediation text is written in red.
					if (bCCW == false)
					{
						//Evidence
						OfficeApiUtil.AddParagraph(doc, "One or more router and/or firewall configurations have been identified as allowing connections without performing stateful packet inspections necessary to deter malicious traffic. Further action should be taken to ensure the situation is remediated.", HorizontalAlignmentType.Justify, PciEvidence._defaultFontName, 22, true, true, OfficeApiUtil.redRunColor);
					}
					else
					{
						//Evidence
						OfficeApiUtil.AddParagraph(doc, "One or more router and/or firewall configurations have been identified as allowing connections without performing stateful packet inspections necessary to deter malicious traffic.  However, the following compensating controls are in place:", HorizontalAlignmentType.Justify, PciEvidence._defaultFontName, 22, true, false);
						OfficeApiUtil.AddEmptyParagraph(doc);
						// The worksheet response follows as a plain paragraph, not bold or italic.
						OfficeApiUtil.AddParagraph(doc, CCWvalue, HorizontalAlignmentType.Justify, PciEvidence._defaultFontName, 22, false, false);
					}
				}
				else
				{
					//Evidence
					OfficeApiUtil.AddParagraph(doc, "In compliance with the relevant policies and procedures, all routers and firewalls are configured to ensure that only \"established \"connections are allowed into the Cardholder Data Environment network.", HorizontalAlignmentType.Justify, PciEvidence._defaultFontName, 22, true, false);
				}


			}
			else
			{
				//Evidence 3
				OfficeApiUtil.AddParagraph(doc, "No configurations available.", HorizontalAlignmentType.Justify, PciEvidence._defaultFontName, 22, false, true);
			}
		}
	}
}
