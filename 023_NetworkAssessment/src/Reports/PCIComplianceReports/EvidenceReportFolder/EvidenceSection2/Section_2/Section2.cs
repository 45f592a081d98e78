/*
 * Builds the Word evidence section for requirement 2.2. It writes a bookmark, a heading and a
 * bordered requirement and guidance block, then appends subsections 2.1, 2.2.1 to 2.2.5 and 2.3 in
 * a fixed order, with a blank paragraph between each. The hasIssues and areMitigated flags are
 * passed by reference through every subsection except Section2_2_4, which gets only the document
 * and surveys. CheckCompliance runs the same path against a new, unsaved document just to collect
 * the flags and merge them into the caller's.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.PCIComplianceReports.EvidenceReportFolder.EvidenceSection2.Section_2.Section2Sub;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Survey.Builders.PCI;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using System.Collections.Generic;
using SA = NetworkAssessment.SQLite.Data.AssessmentData;

namespace NetworkAssessment.Reports.PCIComplianceReports.EvidenceReportFolder.EvidenceSection2.Section_2
{
    class Section2
    {
        /// <summary>
        /// Groups the string ids S1 to S4 passed to IL8NHelper._getstring, so the ids here stay
        /// apart from other sections that reuse the same ids.
        /// </summary>
        static string category = "Section2";
        static string Maincategory = "Evidence Report";

        public static void CheckCompliance(List<Survey.Model.Survey> surveys, SecurityAssessment sa, SA na, ref bool hasIssues, ref bool areMitigated)
        {
            // The local flags start from neutral values, no issues and mitigated, so the merge
            // below reflects only what this section found.
            bool hasIssues1 = false;
            bool areMitigated1 = true;
            AddReportSection(new WordDocument(), surveys, sa, na, ref hasIssues1, ref areMitigated1);
            hasIssues |= hasIssues1;
            // The caller's flag is cleared only when this section found issues that stayed
            // unmitigated. For example, hasIssues1 true with areMitigated1 false gives false and
            // clears it. If hasIssues1 is false, the caller's value is kept.
            areMitigated &= !hasIssues1 || areMitigated1;
        }

        /// <summary>
        /// Overload for callers that only need the document content; the flags it collects are
        /// discarded.
        /// </summary>
        public static void AddReportSection(WordDocument doc, List<Survey.Model.Survey> surveys, SecurityAssessment sa, SA na)
        {
            bool hasIssues = false;
            bool areMitigated = true;
            AddReportSection(doc, surveys, sa, na, ref hasIssues, ref areMitigated);
        }

        public static void AddReportSection(WordDocument doc, List<Survey.Model.Survey> surveys, SecurityAssessment sa, SA na, ref bool hasIssues, ref bool areMitigated)
        {
            OfficeWordAPIUtil.AddBookmark("Section2.2", doc);
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S1", "2.2 - Prohibition of vendor-supplied default password for systems and security parameters"), "Heading 2");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            List<Paragraph> paragraphs = new List<Paragraph>();
            Paragraph paragraph1 = OfficeWordAPIUtil.GetPCiDssRequirementParagraph(" " + IL8NHelper._getstring(category, "S2", "2"), IL8NHelper._getstring(category, "S3", "Do not use vendor-supplied defaults for system passwords and other security parameters."), Maincategory);
            Paragraph paragraph2 = OfficeWordAPIUtil.GetPCiDssGuidanceParagraph(IL8NHelper._getstring(category, "S4", "Malicious individuals (external and internal to an entity) often use vendor default passwords and other vendor default settings to compromise systems. These passwords and settings are well known by hacker communities and are easily determined via public information."), Maincategory);

            paragraphs.Add(paragraph1);
            // The empty paragraph spaces the requirement text from the guidance text inside the
            // same bordered block.
            paragraphs.Add(new Paragraph());
            paragraphs.Add(paragraph2);
            OfficeWordAPIUtil.AddBorderedTextBlock(doc, paragraphs);

            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            Section2_1.AddReportSection(doc, surveys, na, ref hasIssues, ref areMitigated);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            Section2_2_1.AddReportSection(doc, surveys, na, ref hasIssues, ref areMitigated);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            Section2_2_2.AddReportSection(doc, surveys, na, ref hasIssues, ref areMitigated);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            Section2_2_3.AddReportSection(doc, surveys, na, ref hasIssues, ref areMitigated);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // Receives no flags, so this subsection can never change hasIssues or areMitigated.
            Section2_2_4.AddReportSection(doc, surveys);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            Section2_2_5.AddReportSection(doc, surveys, na, ref hasIssues, ref areMitigated);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            Section2_3.AddReportSection(doc, surveys, na, ref hasIssues, ref areMitigated);
        }
    }
}
