/*
 * Adds the evidence-report subsection for requirement 10.6.2: a bookmarked heading, a bordered
 * block with the requirement and its guidance, and a closing paragraph that refers the reader to
 * the Login Failure by Computer report. Everything written is fixed localised text, so the method
 * takes only the document and reads no survey data.
 */
using Independentsoft.Office.Word;
using System.Collections.Generic;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.IL8N;

namespace NetworkAssessment.Reports.PCIComplianceReports.EvidenceReportFolder.EvidenceSection2.Section_10.Section10Sub
{
    class Section10_6_2
    {
        private static string category = "Section10_6_2";
        private static string Maincategory = "Evidence Report";

        public static void AddReportSection(WordDocument doc)
        {
            OfficeWordAPIUtil.AddBookmark("Section2.10.2.2", doc, null, null);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S1", "2.10.2.2 - Review logs of all other system components periodically based on risk management strategy and annual risk assessment"), "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            Paragraph requirementParagraph = OfficeWordAPIUtil.GetPCiDssRequirementParagraph(" " + IL8NHelper._getstring(category, "S2", "10.6.2"),
                IL8NHelper._getstring(category, "S3", "Review logs of all other system components periodically based on the organization's policies and risk management strategy, as determined by the organization's annual risk assessment."),Maincategory);

            // Left empty so it shows as a blank line between the requirement and the guidance text
            // inside the bordered block.
            Paragraph requirementGuidanceParagraph = new Paragraph();
            Paragraph requirementGuidanceParagraphText = OfficeWordAPIUtil.GetPCiDssGuidanceParagraph(IL8NHelper._getstring(category, "S4", 
                "PCI DSS Guidance: Logs for all other system components should also be periodically reviewed to identify indications of potential issues or attempts to gain access to sensitive systems via less-sensitive systems. The frequency of the reviews should be determined by an entity's annual risk assessment."), Maincategory);
            OfficeWordAPIUtil.AddBorderedTextBlock(doc, new List<Paragraph> { requirementParagraph, requirementGuidanceParagraph, requirementGuidanceParagraphText });

            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            // Add link to Evidence Report Login Failure by Computer
            Run runp1 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S5", "See the"), true, false, false);
            Run runl1 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S6", "Login Failure by Computer"), true, false, true);
            Run runp2 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S7", " for information on repeated login failures on a system by system basis. This includes, systems that are both within the Cardholder Data Environment as well as other systems."), true, false, false);
            Paragraph pr = new Paragraph();
            pr.Add(runp1);
            pr.Add(runl1);
            pr.Add(runp2);
            doc.Body.Add(pr);

        }
    }
}
