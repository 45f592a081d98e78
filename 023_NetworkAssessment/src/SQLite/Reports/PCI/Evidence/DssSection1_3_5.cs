/*
 * Appends the report section on outbound traffic from the cardholder data environment to a Word
 * document: a bookmark and heading, a bordered requirement block and then, if a compensating
 * controls worksheet survey exists, the findings. The findings are a test statement, a summary
 * table and three vulnerability subsections from ReportInternalVulnerabilitiesDetailReport,
 * followed by a verdict paragraph. The verdict depends on whether the user controls subsection
 * reported anything and whether any verification questionnaire answered NO to explicit outbound
 * rules. Worksheet topics that have responses become the list of compensating controls. Every call
 * appends to the document body, so call order is the order of the report.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Independentsoft.Office;
using Independentsoft.Office.Word;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.SQLite.Reports.PCI.Evidence;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.Survey.Builders;
using NetworkAssessment.Survey.Builders.PCI;
using System.Drawing;
using NetworkAssessment.Ported;

namespace NetworkAssessment.SQLite.Reports.PCI.Evidence
{
    // Requirement 1.3.4
    public class DssSection1_3_5
	{
		/// <summary>
		/// Used for the findings paragraphs here, while the heading and requirement block use
		/// PciEvidence._defaultFontName instead.
		/// </summary>
		public static string _defaultFontName = "Calibri";

		public static void AddReportSection(WordDocument doc, List<Survey.Model.Survey> surveys, SecurityAssessment data)
		{
			OfficeApiUtil.AddBookmark("Section2.1.2.3", doc);
			OfficeApiUtil.AddParagraph(doc, "2.1.2.3 Do not allow unauthorized outbound traffic from the cardholder data environment to the Internet", "Heading41", PciEvidence._defaultFontName);

            //================================================
            // DSS Reqmnt 1.3.4
            //================================================
            OfficeApiUtil.AddEmptyParagraph(doc, 1);
            List<Paragraph> dssBlock = new List<Paragraph>();
            Paragraph p = OfficeApiUtil.GetPCiDssRequirementParagraph("1.3.4", "Do not allow unauthorized outbound traffic from the cardholder data environment to the Internet.", PciEvidence._defaultFontName, 22);
            dssBlock.Add(p);
            

            OfficeApiUtil.AddBorderedTextBlock(doc, dssBlock);
            OfficeApiUtil.AddEmptyParagraph(doc, 1);

			//************
			//Section2 Findings
			//************
			Survey.Model.Survey s = SurveyHelper.GetFirstSurveyWithTitle(surveys, PciConstants.TITLE_COMPENSATINGCONTROLSWORKSHEET);
			// Without the worksheet the section stops after the requirement block, with no test
			// statement, summary or verdict.
			if (s == null)
				return;

			OfficeApiUtil.AddParagraph(doc, "Connection tests from inside the CDE were performed to unknown destination IP addresses to ensure proper firewall settings.", HorizontalAlignmentType.Justify, _defaultFontName, 22, false, false);
			OfficeApiUtil.AddEmptyParagraph(doc, 1);

            // if the information already exists fine, otherwise build the summary information
            data.BuildSummaryInfo(s);
            // The summary table and the three subsection writers below all read from data, so the
            // summary info must be built from the worksheet before any of them runs.
            ReportInternalVulnerabilitiesDetailReport.AddSummaryTable(doc, data, "This section is designed to point out issues that were detected while performing the PCI assessment.  The tests perform checks for outbound vulnerabilities.  This includes issues found in the areas of system leakage, system control, and user control.");
            OfficeApiUtil.AddEmptyParagraph(doc, 1);

			
			// Each of the three worksheet topic ids gets an answered list and an unanswered list;
			// only the answered lists are read later, to decide the verdict and to list
			// compensating controls.
			List<Topic> lstTopicWithResponse = new List<Topic>();
			List<Topic> lstTopicWithResponse2 = new List<Topic>();
			List<Topic> lstTopicWithResponse3 = new List<Topic>();
			List<Topic> lstTopicWithNoResponse = new List<Topic>();
			List<Topic> lstTopicWithNoResponse2 = new List<Topic>();
			List<Topic> lstTopicWithNoResponse3 = new List<Topic>();
			
			// A topic counts as answered when its Response is neither null nor empty, so a
			// response of only spaces still counts.
			foreach (Topic t in SurveyHelper.GetTopicWithId(s, "CCW_1_3_5_SYSLEAK"))
			{
				if (!String.IsNullOrEmpty(t.Response))
				{
					lstTopicWithResponse.Add(t);
				}
				else
				{
					lstTopicWithNoResponse.Add(t);
				}
			}

			foreach (Topic t in SurveyHelper.GetTopicWithId(s, "CCW_1_3_5_SYSMGMT"))
			{
				if (!String.IsNullOrEmpty(t.Response))
				{
					lstTopicWithResponse2.Add(t);
				}
				else
				{
					lstTopicWithNoResponse2.Add(t);
				}
			}

			foreach (Topic t in SurveyHelper.GetTopicWithId(s, "CCW_1_3_5_WEB"))
			{
				if (!String.IsNullOrEmpty(t.Response))
				{
					lstTopicWithResponse3.Add(t);
				}
				else
				{
					lstTopicWithNoResponse3.Add(t);
				}
			}

            // The subheading is built by hand as one run in a new paragraph and added straight to
            // the body.
            Run r = OfficeApiUtil.CreateRun("System Protocol Leakage", _defaultFontName, 22, true, false, true);
            Paragraph para = new Paragraph();
            para.Add(r);
            doc.Body.Add(para);
            
            OfficeApiUtil.AddEmptyParagraph(doc, 1);
            ReportInternalVulnerabilitiesDetailReport.AddSystemLeakageSection(doc, data);

            OfficeApiUtil.AddEmptyParagraph(doc, 1);
            ReportInternalVulnerabilitiesDetailReport.AddSystemControlsSection(doc, data);
            

            OfficeApiUtil.AddEmptyParagraph(doc, 1);
            // Only the user controls result is kept; together with the questionnaire flag below it
            // picks the verdict.
            bool hasUserContorls = ReportInternalVulnerabilitiesDetailReport.AddUserControlsSection(doc, data);

            // Starts true, and any FW1-EXPLICITOUT answer of NO (any case) in any verification
            // questionnaire clears it; the break leaves only the inner loop, but once false the
            // flag stays false.
            bool bVerifyRulesFound = true;
			foreach (Survey.Model.Survey verifyQ in SurveyHelper.GetSurveysWithTitle(surveys, PciConstants.TITLE_VERIFYQ))
			{
				foreach (Topic tp in SurveyHelper.GetTopicWithId(verifyQ, "FW1-EXPLICITOUT"))
				{
					if (tp.Response.ToUpper() == "NO")
					{
						bVerifyRulesFound = false;
						break;
					}
				}
			}

            // verify questionnaire rules - previously verified infrastructrure controls
			if (hasUserContorls && !bVerifyRulesFound) 
			{
				// With user controls found, no explicit outbound rules and no answered worksheet
				// topic in any of the three groups, the verdict is the red remediation paragraph.
				if (lstTopicWithResponse2.Count == 0 && lstTopicWithResponse.Count == 0 && lstTopicWithResponse3.Count == 0)
				{
					OfficeApiUtil.AddParagraph(doc, "One or more system component configurations have been identified as permitting unauthorized outbound traffic from the cardholder data environment to the Internet. Further action should be taken to ensure the situation is remediated. ", HorizontalAlignmentType.Justify, _defaultFontName, 22, true, true, new Independentsoft.Office.Word.Color("red"));

					//Evidence - red only
				}
				else
				{ 
					OfficeApiUtil.AddParagraph(doc, "One or more system component configurations have been identified as permitting unauthorized outbound traffic from the cardholder data environment to the Internet.  However, the following compensating controls are in place: ", HorizontalAlignmentType.Justify, _defaultFontName, 22, true, true);
                    OfficeApiUtil.AddEmptyParagraph(doc);

					// Compensating controls are listed in the order web, system leakage, then
					// system management, one list paragraph per response.
					List<Topic> lstAll = new List<Topic>();
					lstAll.AddRange(lstTopicWithResponse3);
					lstAll.AddRange(lstTopicWithResponse);
					lstAll.AddRange(lstTopicWithResponse2);

					foreach (Topic t in lstAll)
					{
						OfficeApiUtil.AddListParagraph(doc, t.Response, 0, PciEvidence._defaultFontName);				
					}

					//Evidence - Verbiage and Links from CCW
				}
			}
            // verify questionnaire rules - previously verified no infrastructrure controls
			else if (!hasUserContorls && bVerifyRulesFound) 
			{
				//Evidence 2 - Good (Green), but blank
                OfficeApiUtil.AddEmptyParagraph(doc);
				// Reached only when no user controls were reported and no questionnaire answered
				// NO; if both conditions are true or both are false, no verdict paragraph is
				// written.
				OfficeApiUtil.AddParagraph(doc, "Any outbound traffic from the cardholder data environment of the Internet is explicitly authorized in compliance with the relevant policies and procedures.", HorizontalAlignmentType.Justify, _defaultFontName, 22, true, false);

			}
		}
	}
}
