/*
 * Writes the PCI DSS 2.5.3 section, which says whether users can disable anti-virus software, into
 * a Word document. After the bookmark, heading and boxed requirement text, it reads the
 * ADMIN_CONTROL answer from the first verification survey. A "verified" answer writes a compliance
 * statement. Any other answer writes two red warnings and marks the section as having unmitigated
 * issues.
 */
using System;
using System.Collections.Generic;
using Independentsoft.Office.Word;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Survey.Builders.PCI;
using NetworkAssessment.Survey.Util;
using Independentsoft.Office.Word.Tables;

namespace NetworkAssessment.Reports.PCIComplianceReports.EvidenceReportFolder.EvidenceSection2.Section_5.Section5Sub
{
    internal class Section5_3
    {
        static string category = "Section5_3";
        static string Maincategory = "Evidence Report";

        /// <summary>
        /// Unlike 2.5.2, no compensating controls are consulted, so any failure here sets
        /// areMitigated to false outright.
        /// </summary>
        public static void AddReportSection(WordDocument doc, List<Survey.Model.Survey> surveys, ref bool hasIssues, ref bool areMitigated)
        {
            OfficeWordAPIUtil.AddBookmark("Section2.5.3", doc);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S1", "2.5.3 - Ensure that anti-virus mechanisms are running and cannot be disabled unless authorized"), "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            List<Paragraph> requirementParagraphs = new List<Paragraph>();
            requirementParagraphs.Add(OfficeWordAPIUtil.GetPCiDssRequirementParagraph(" " + IL8NHelper._getstring(category, "S2", "5.3"), IL8NHelper._getstring(category, "S3", "Ensure that anti-virus mechanisms are actively running and cannot be disabled or altered by users, unless specifically authorized by management on a case-by-case basis for a limited time period."), Maincategory));
            OfficeWordAPIUtil.AddBorderedTextBlock(doc, requirementParagraphs);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            
            var distinctSurveys = SurveyHelper.GetSurveysWithTitle(surveys, PciConstants.TITLE_VERIFYQ);

            // Both lookups take the first element, so a verification survey containing an
            // ADMIN_CONTROL topic must exist or indexing throws.
            Survey.Model.Survey verifyQSurvey = distinctSurveys[0];
            Survey.Model.Topic resultTopic = SurveyHelper.GetTopicWithId(verifyQSurvey, "ADMIN_CONTROL")[0];

            // The match ignores case ("Verified" passes). A null response is not caught and
            // throws, while empty or other text falls to the warning branch.
            if (resultTopic.Response.ToUpper() == "VERIFIED")
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S4", "All anti-virus software installed on required endpoints within the Cardholder Data Environment are actively running in compliance with established security policy and requirements."), HorizontalAlignmentType.Center, true, true, false);
            }
            else
            {
                // The red paragraphs are created separately and then appended, so they appear in
                // the order added: the warning, a blank line, then the call to action.
                Paragraph p1 = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S5", "There are one or more instances whereby the anti-virus software installed on endpoints within the Cardholder Data Environment is not configured to prevent software from being disabled or altered by users."), HorizontalAlignmentType.Center, true, false, false, "red");
                doc.Body.Add(p1);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                Paragraph p2 = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S6", "Urgent action should be undertaken to perform a review and evaluation of the system components to execute actions necessary to remediate this situation."), HorizontalAlignmentType.Center, true, true, false, "red");
                doc.Body.Add(p2);
                hasIssues = true;
                // Overwrites rather than combines with the incoming value, so a failure here turns
                // areMitigated to false whatever earlier sections set.
                areMitigated = false;
            }
        }
    }
}
