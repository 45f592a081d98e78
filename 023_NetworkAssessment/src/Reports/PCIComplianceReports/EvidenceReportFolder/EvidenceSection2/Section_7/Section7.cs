/*
 * Writes the bookmark, heading and bordered requirement block for evidence section 2.7, then hands
 * the same document and inputs to Section7_1, which appends subsection 2.7.1 right after it. Each
 * string comes from IL8NHelper under this class's category and a key, with English text passed
 * alongside. Every Add call appends to the end of the body, so the order of calls here is the
 * order on the page.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Drawing;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.SecurityAssessmentReports;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Reports.PCIComplianceReports.EvidenceReportFolder.EvidenceSection2.Section_7.Section7Sub;
using NetworkAssessment.style;
using System.Collections.Generic;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey.Util;

namespace NetworkAssessment.Reports.PCIComplianceReports.EvidenceReportFolder.EvidenceSection2.Section_7
{
    class Section7
    {
        static string category = "Section7";
        static string Maincategory = "Evidence Report";

        public static void AddReportSection(WordDocument doc, List<Survey.Model.Survey> surveys, AssessmentData ad, SecurityAssessment sa, IReportStyle _reportStyle)
        {
            // The bookmark is added before the heading so it marks the start of section 2.7.
            OfficeWordAPIUtil.AddBookmark("Section2.7", doc);

            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S1", "2.7 - Restricted access to cardholder data"), "Heading 2");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            Paragraph pciDSS1 = OfficeWordAPIUtil.GetPCiDssRequirementParagraph(" " + IL8NHelper._getstring(category, "S2", "7"), IL8NHelper._getstring(category, "S3", "Restrict access to cardholder data by business need-to-know"), Maincategory);
            // This blank paragraph separates the requirement from the guidance inside the same
            // border.
            Paragraph pciDSS2 = new Paragraph();

            Paragraph pciGuidance = OfficeWordAPIUtil.GetPCiDssGuidanceParagraph(IL8NHelper._getstring(category, "S4", "To ensure critical data can only be accessed by authorized personnel, systems and processes must be in place to limit access based on need to know and according to job responsibilities. \"Need to know\" is when access rights are granted to only the least amount of data and privileges needed to perform a job."), Maincategory);
            OfficeWordAPIUtil.AddBorderedTextBlock(doc, new List<Paragraph>() { pciDSS1, pciDSS2, pciGuidance });

            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // Subsection 2.7.1 goes here because it also writes to the end of the same document.
            // It gets every input, including the surveys it searches for user privileges.
            Section7_1.AddReportSection(doc, surveys, ad, sa, _reportStyle);
        }
    }
}
