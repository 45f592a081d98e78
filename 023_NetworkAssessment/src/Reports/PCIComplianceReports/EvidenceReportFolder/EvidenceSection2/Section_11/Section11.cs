/*
 * Opens evidence section 11 on regular testing of security systems and processes. It adds a
 * bookmark, a heading and a bordered block with the requirement, a blank paragraph and guidance.
 * It then hands off to the 11.2.3 and 11.5 writers, which append their content directly after it
 * in the same document.
 */
using Independentsoft.Office.Word;
using NetworkAssessment.Openvas.OpenVas7;
using Section11_2_3 = NetworkAssessment.SQLite.Reports.PCI.Evidence.DssSection11_2_3;
using Section11_5 = NetworkAssessment.SQLite.Reports.PCI.Evidence.DssSection11_5;
using NetworkAssessment.Survey.Model;
using SG = NetworkAssessment.Survey.Util.SurveyHelper;
using NetworkAssessment.Reports.Util;
using System.Collections.Generic;
using OU = NetworkAssessment.Reports.Util.OfficeWordAPIUtil;
using PC = NetworkAssessment.Survey.Builders.PCI.PciConstants;
using NetworkAssessment.IL8N;

namespace NetworkAssessment.Reports.PCIComplianceReports.EvidenceReportFolder.EvidenceSection2.Section_11
{
    class Section11
    {
        static string category = "Section11";
        static string Maincategory = "Evidence Report";

        public static void AddReportSection(WordDocument doc, List<Survey.Model.Survey> surveys, List<OpenVas7Scan> externalScans, List<OpenVas7Scan> internalScans)
        {

            OU.AddBookmark("Section2.11", doc);
            OU.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S1", "2.11 - Regular testing of security systems and processes"), "Heading 2");
            OU.AddEmptyParagraph(doc);
            var p1 = OU.GetPCiDssRequirementParagraph(" " +IL8NHelper._getstring(category, "S2", "11"), IL8NHelper._getstring(category, "S3", "Regularly test security systems and processes "), Maincategory);
            var p2 = new Paragraph();
            var pg = OU.GetPCiDssGuidanceParagraph(IL8NHelper._getstring(category, "S4", "Vulnerabilities are being discovered continually by malicious individuals and researchers, and being introduced by new software. System components, processes, and custom software should be tested frequently to ensure security controls continue to reflect a changing environment."), Maincategory);
            OU.AddBorderedTextBlock(doc, new List<Paragraph>() {p1, p2, pg});
            OU.AddEmptyParagraph(doc);
            // The order sets the document layout: 11.2.3 receives the external and internal scan
            // lists along with the surveys, and 11.5 follows it and receives only the surveys.
            Section11_2_3.AddReportSection(doc, surveys, externalScans, internalScans);
            OU.AddEmptyParagraph(doc);
            Section11_5.AddReportSection(doc, surveys);
        }
    }
}
