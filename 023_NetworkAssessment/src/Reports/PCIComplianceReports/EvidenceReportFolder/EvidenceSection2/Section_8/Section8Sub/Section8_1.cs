using Independentsoft.Office.Word;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Reports.PCIComplianceReports.EvidenceReportFolder.EvidenceSection2.Section_8.Section8Sub._8_1Sub;
using NetworkAssessment.SQLite.Data;
using System.Collections.Generic;
using NetworkAssessment.style;

namespace NetworkAssessment.Reports.PCIComplianceReports.EvidenceReportFolder.EvidenceSection2.Section_8.Section8Sub
{
    class Section8_1
    {
        private static string category = "Section8_1";
        private static string Maincategory = "Evidence Report";

        /// <summary>
        /// Adds Section 8.1 to the Evidence of Compliance Report. This section covers Define and implement policies and procedures to ensure proper user identification management for non-consumer users and administrators on all system components as follows:
        /// </summary>
        /// <param name="doc">the doc to be added to</param>
        public static void AddReportSection(WordDocument doc, List<Survey.Model.Survey> surveys, AssessmentData ad, SecurityAssessment sa, IReportStyle reportStyle, ref bool hasIssues, ref bool areMitigated)
        {
            // Set bookmark to this section. All 'subsections' of this section have this section as their parent.
            OfficeWordAPIUtil.AddBookmark("Section2.8.1", doc);

            //Add Content Here
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S1", "2.8.1 - Proper User Identification Management for Non-Consumer Users and Administrators"), "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            Paragraph paragraph_quote = OfficeWordAPIUtil.GetPCiDssRequirementParagraph(" " + IL8NHelper._getstring(category, "S2", "8.1"), IL8NHelper._getstring(category, "S3", "Define and implement policies and procedures to ensure proper user identification management for non- consumer users and administrators on all system components as follows:"), Maincategory);

            OfficeWordAPIUtil.AddBorderedTextBlock(doc, new List<Paragraph>() {
                paragraph_quote
            });

            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // 8.1.1 through 8.1.5 pass the issue flags through, whereas 8.1.6 and 8.1.7 take no
            // flags, so they cannot affect this section's compliance result.
            Section8_1_1.AddReportSection(doc, surveys, ad, ref hasIssues, ref areMitigated);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            Section8_1_2.AddReportSection(doc, surveys, ad, reportStyle, ref hasIssues, ref areMitigated);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            Section8_1_5.AddReportSection(doc, surveys, ad, reportStyle, ref hasIssues, ref areMitigated);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            Section8_1_6.AddReportSection(doc, sa, surveys);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            Section8_1_7.AddReportSection(doc, sa, surveys);
        }
    }
}
