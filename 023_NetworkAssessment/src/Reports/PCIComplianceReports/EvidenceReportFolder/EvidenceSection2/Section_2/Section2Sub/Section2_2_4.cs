/*
 * Writes the evidence-report section for requirement 2.2.4: a bookmark, a heading, a bordered
 * requirement block and one paragraph describing how the requirement was examined, with no table
 * and no issue flags.
 */
using Independentsoft.Office.Word;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Survey;
using System.Collections.Generic;

namespace NetworkAssessment.Reports.PCIComplianceReports.EvidenceReportFolder.EvidenceSection2.Section_2.Section2Sub
{
    using NetworkAssessment.Survey.Model;

    class Section2_2_4
    {
        private static string category = "Section2_2_4";
        private static string Maincategory = "Evidence Report";
        /// <summary>
        /// Adds its blocks after whatever doc already holds. Every string comes from IL8NHelper
        /// under this class's section key.
        /// </summary>
        static public void AddReportSection(WordDocument doc, List<Survey> surveys)
        {
            OfficeWordAPIUtil.AddBookmark("Section2.2.1.4", doc);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S1", "2.2.1.4 - Configure system security parameters to prevent misuse"), "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            List<Paragraph> blockParagraphs = new List<Paragraph>(); // add in the requirement paragraphs
            blockParagraphs.Add(OfficeWordAPIUtil.GetPCiDssRequirementParagraph(" " + IL8NHelper._getstring(category, "S2", "2.2.4"),
                IL8NHelper._getstring(category, "S3", "Configure system security parameters to prevent misuse."),Maincategory));

            OfficeWordAPIUtil.AddBorderedTextBlock(doc,blockParagraphs);

            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S4", "To examine this requirement, security policies from the sampled systems were examined and compared against known best practices."));
        }
    }
}
