/*
 * Writes subsection 2.9.1 on facility entry controls and uses survey answers to decide whether
 * physical access to the cardholder environment is limited. After the bordered requirement quote,
 * it scans the ACCESS_CONTROL topic of every survey titled PciConstants.TITLE_PRESQ. Any YES
 * produces a positive statement. Otherwise a red statement is written and the shared flags are
 * marked as an unmitigated issue.
 */
using Independentsoft.Office.Word;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Util;
using System;
using System.Collections.Generic;

namespace NetworkAssessment.Reports.PCIComplianceReports.EvidenceReportFolder.EvidenceSection2.Section_9.Section9Sub
{
    class Section9_1
    {
        private static string category = "Section9_1";
        private static string Maincategory = "Evidence Report";

        /// <summary>
        /// Adds Section 9.1 to the Evidence of Compliance Report. This section covers the use of appropriate facility entry controls to limit and monitor physical access to systems in the cardholder data environment.
        /// </summary>
        /// <param name="doc">the doc to be added to</param>
        public static void AddReportSection(WordDocument doc, List<NetworkAssessment.Survey.Model.Survey> surveys, ref bool hasIssues, ref bool areMitigated)
        {
            // Set bookmark to this section. All 'subsections' of this section have this section as their parent.
            OfficeWordAPIUtil.AddBookmark("Section2.9.1", doc);

            //Add Content Here
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S1", "2.9.1 - Facility entry controls and monitoring physical access to systems in the cardholder data environment"), "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            Paragraph paragraph_quote = OfficeWordAPIUtil.GetPCiDssRequirementParagraph(" " + IL8NHelper._getstring(category, "S2", "9.1"), IL8NHelper._getstring(category, "S3", "Use appropriate facility entry controls to limit and monitor physical access to systems in the cardholder data environment."), Maincategory);

            OfficeWordAPIUtil.AddBorderedTextBlock(doc, new List<Paragraph>() {
                paragraph_quote
            });

            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // Starts false, so having no such survey, or no ACCESS_CONTROL topic, is reported as
            // an issue.
            bool useBadgeAccess = false;

            // Unlike Section8_2, this checks every survey with this title, not just the first.
            foreach (var survey in Survey.Util.SurveyHelper.GetSurveysWithTitle(surveys, Survey.Builders.PCI.PciConstants.TITLE_PRESQ))
            {
                foreach (var topic in Survey.Util.SurveyHelper.GetTopicWithId(survey, "ACCESS_CONTROL"))
                {
                    // Upper-casing makes the YES test case-insensitive.
                    if (topic.Response.ToUpper() == "YES")
                    {
                        useBadgeAccess = true;
                        // This only leaves the inner loop. The outer loop goes on but cannot reset
                        // the flag, so a single YES in any survey is enough.
                        break;
                    }
                }
            }

            if (useBadgeAccess)
            {
                OfficeWordAPIUtil.AddParagraph(doc,
                    IL8NHelper._getstring(category, "S4", "Access to systems in the Cardholder Data Environment is limited through use of authorized badges read by badge readers that operate door controls, or 2) door lock keys."),
                    HorizontalAlignmentType.Left, true, false, false);
            }
            else
            {
                // Built with CreateParagraph and added to doc.Body so that it can carry the red
                // colour.
                Paragraph paragraph = OfficeWordAPIUtil.CreateParagraph(
                    IL8NHelper._getstring(category, "S5", "Access to systems in the Cardholder Data Environment is not limited through use of authorized badges read by badge readers that operate door controls, or 2) door lock keys."),
                    HorizontalAlignmentType.Left, true, true, false, "red");

                doc.Body.Add(paragraph);
                // These are set, not combined, and Section9.CheckCompliance later merges them into
                // the caller's flags.
                hasIssues = true;
                areMitigated = false;
            }
        }
    }
}
