/*
 * Renders the PCI DSS 5.1.2 evidence section: a bookmarked heading, a bordered block with the
 * requirement and its guidance, then a conclusion based on one answer from the survey titled
 * PciConstants.TITLE_PRESQ. Only a "NO" answer to topic MALWARE_UNCOMMON counts as a finding; it
 * adds two red paragraphs and sets the caller's flags. Any other answer adds the compliant
 * statement. No compensating controls are looked up for this requirement.
 */
using Independentsoft.Office.Word;

using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Survey.Builders.PCI;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;

using System;
using System.Collections.Generic;
using System.Linq;

namespace NetworkAssessment.Reports.PCIComplianceReports.EvidenceReportFolder.EvidenceSection2.Section_5.Section5Sub._5_1Sub
{
    class Section5_1_2
    {
        static string category = "Section5_1_2";
        static string Maincategory = "Evidence Report";

        /// <summary>
        /// Appends the section to doc. A finding sets hasIssues to true and forces areMitigated to
        /// false, overriding any earlier value; a clean result leaves both flags as they were.
        /// </summary>
        public static void AddReportSection(WordDocument doc, List<NetworkAssessment.Survey.Model.Survey> surveys, ref bool hasIssues, ref bool areMitigated)
        {
            OfficeWordAPIUtil.AddBookmark("Section2.5.1.2", doc);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S1", "2.5.1.2 - Review systems not commonly affected by malicious software to confirm that systems do not require anti-virus software"), "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);

            var paragraphs = new List<Paragraph>();
            paragraphs.Add(OfficeWordAPIUtil.GetPCiDssRequirementParagraph(" " + IL8NHelper._getstring(category, "S2", "5.1.2"), IL8NHelper._getstring(category, "S3", "For systems considered to be not commonly affected by malicious software, perform periodic evaluations to identify and evaluate evolving malware threats in order to confirm whether such systems continue to not require anti-virus software."), Maincategory));
            // Empty paragraph that separates the requirement text from the guidance inside the
            // bordered block.
            paragraphs.Add(new Paragraph());
            paragraphs.Add(OfficeWordAPIUtil.GetPCiDssGuidanceParagraph(IL8NHelper._getstring(category, "S4", "Typically, mainframes, mid-range computers (such as AS/400) and similar systems may not currently be commonly targeted or affected by malware. However, industry trends for malicious software can change quickly, so it is important for organizations to be aware of new malware that might affect their systems- for example, by monitoring third-party security notices and anti-virus news groups to determine whether their systems might be coming under threat from new and evolving malware. Trends in malicious software should be included in the identification of new security vulnerabilities, and methods to address new trends should be incorporated into the company's configuration standards and protection mechanisms as needed."), Maincategory));
            OfficeWordAPIUtil.AddBorderedTextBlock(doc, paragraphs);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // Both lookups take the first match, so the survey and its MALWARE_UNCOMMON topic must
            // exist. The response must also be non-null, since ToUpper is called on it with no try
            // block around it.
            var prequalSurvey = SurveyHelper.GetSurveysWithTitle(surveys, PciConstants.TITLE_PRESQ)[0];
            var malwareUncommonTopic = SurveyHelper.GetTopicWithId(prequalSurvey, "MALWARE_UNCOMMON")[0];

            // The answer is compared after upper-casing, so "no" and "No" also count. A blank or
            // unexpected answer falls through to the compliant statement.
            if (malwareUncommonTopic.Response.ToUpper() == "NO")
            {
                Paragraph isUncommoneQuestion = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S5", "Due to a lapse in performing the periodic evaluation mandated by this requirement, the Cardholder Data Environment may potentially be exposed to unknown security vulnerabilities."), HorizontalAlignmentType.Left, true, true);
                OfficeWordAPIUtil.SetParagraphTextColor(isUncommoneQuestion, "red");
                doc.Body.Add(isUncommoneQuestion);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                Paragraph urgentAction = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S6", "Urgent action should be undertaken to perform a review and evaluation of the system components to execute actions necessary to remediate this situation."), HorizontalAlignmentType.Left, true, true);
                OfficeWordAPIUtil.SetParagraphTextColor(urgentAction, "red");
                doc.Body.Add(urgentAction);                
                hasIssues = true;
                // Assigned directly rather than combined with &=, so one finding here makes
                // areMitigated false whatever earlier sections reported.
                areMitigated = false;
            }
            else
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S7", "Upon assessment of this policy's execution and the interviews performed with personnel, it has been determined that periodic reviews and evaluations are being undertaken in compliance with this security policy and requirement."), HorizontalAlignmentType.Left, true, true);
            }
        }
    }
}
