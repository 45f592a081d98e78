using Independentsoft.Office.Word;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.PCIComplianceReports.EvidenceReportFolder.EvidenceSection2.Section_6.Section6Sub;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using System.Collections.Generic;

namespace NetworkAssessment.Reports.PCIComplianceReports.EvidenceReportFolder.EvidenceSection2.Section_6
{
    class Section6
    {
        static string category = "Section6";
        static string Maincategory = "Evidence Report";

        public static void AddReportSection(WordDocument doc, List<Survey.Model.Survey> surveys, SecurityAssessment sa, AssessmentData na)
        {
            bool hasIssues = false;
            bool areMitigated = true;

            OfficeWordAPIUtil.AddBookmark("Section2.6", doc);
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S1", "2.6 - Develop and maintain secure systems and applications"), "Heading 2");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            Paragraph pciRule = OfficeWordAPIUtil.GetPCiDssRequirementParagraph(" " + IL8NHelper._getstring(category, "S2", "6"), IL8NHelper._getstring(category, "S3", "Develop and maintain secure systems and applications."), Maincategory);
            Paragraph pciGuidance = OfficeWordAPIUtil.GetPCiDssGuidanceParagraph(IL8NHelper._getstring(category, "S4", "Unscrupulous individuals use security vulnerabilities to gain privileged access to systems. Many of these vulnerabilities are fixed by vendor-provided security patches, which must be installed by the entities that manage the systems. All systems must have all appropriate software patches to protect against the exploitation and compromise of cardholder data by malicious individuals and malicious software. Note: Appropriate software patches are those patches that have been evaluated and tested sufficiently to determine that the patches do not conflict with existing security configurations. For in-house developed applications, numerous vulnerabilities can be avoided by using standard system development processes and secure coding techniques."), Maincategory);
            OfficeWordAPIUtil.AddBorderedTextBlock(doc, new List<Paragraph>() { pciRule, new Paragraph(), pciGuidance });
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            Section6_1.AddReportSection(doc, surveys, ref hasIssues, ref areMitigated);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            Section6_2.AddReportSection(doc, na, surveys, ref hasIssues, ref areMitigated);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            Section6_4.AddReportSection(doc, na, surveys, ref hasIssues, ref areMitigated);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            Section6_5.AddReportSection(doc, na, surveys, ref hasIssues, ref areMitigated);
        }
    }
}
