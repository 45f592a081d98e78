using Independentsoft.Office.Word;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.PCIComplianceReports.EvidenceReportFolder.EvidenceSection2.Section_10.Section10Sub;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using System.Collections.Generic;

namespace NetworkAssessment.Reports.PCIComplianceReports.EvidenceReportFolder.EvidenceSection2.Section_10
{
    class Section10
    {
        static string category = "Section10";
        static string Maincategory = "Evidence Report";

        public static void AddReportSection(WordDocument doc, AssessmentData ad, SecurityAssessment sa, List<Survey.Model.Survey> surveys)
        {
            bool hasIssues = false;
            bool areMitigated = true;

            OfficeWordAPIUtil.AddBookmark("Section2.10", doc);
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S1", "2.10 - Track and monitor access to network resources and cardholder data"), "Heading 2");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            Paragraph pciRule = OfficeWordAPIUtil.GetPCiDssRequirementParagraph(" " + IL8NHelper._getstring(category, "S2", "10"), IL8NHelper._getstring(category, "S3", "Track and monitor all access to network resources and cardholder data"), Maincategory);
            Paragraph pciGuidance = OfficeWordAPIUtil.GetPCiDssGuidanceParagraph(IL8NHelper._getstring(category, "S4", "Logging mechanisms and the ability to track user activities are critical in preventing, detecting, or minimizing the impact of a data compromise. The presence of logs in all environments allows thorough tracking, alerting, and analysis when something does go wrong. Determining the cause of a compromise is very difficult, if not impossible, without system activity logs."), Maincategory);
            OfficeWordAPIUtil.AddBorderedTextBlock(doc, new List<Paragraph>() { pciRule, new Paragraph(), pciGuidance });
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            Section10_2_2.AddReportSection(doc, ad, sa, surveys, ref hasIssues, ref areMitigated);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            Section10_6.AddReportSection(doc, ad, sa);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            Section10_6_1_b.AddReportSection(doc, surveys, ref hasIssues, ref areMitigated);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            Section10_6_2.AddReportSection(doc);
        }
    }
}
