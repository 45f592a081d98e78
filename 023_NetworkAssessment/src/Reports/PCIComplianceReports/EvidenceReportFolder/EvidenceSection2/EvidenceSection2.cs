/*
 * Writes section 2 of the PCI evidence report into an existing Word document. It adds a "Section2"
 * bookmark, a localized level-1 heading and two empty paragraphs, then calls the writers for
 * subsections 1 to 11 in that order. Each subsection gets a page break after it except the last,
 * so the ten breaks separate eleven subsections. Each writer receives only the inputs it needs
 * from this method's parameters, and the document is changed in place.
 */
using Independentsoft.Office.Word;
using NetworkAssessment.Openvas.OpenVas7;
using NetworkAssessment.Reports.PCIComplianceReports.EvidenceReportFolder.EvidenceSection2.Section_1;
using NetworkAssessment.Reports.PCIComplianceReports.EvidenceReportFolder.EvidenceSection2.Section_10;
using NetworkAssessment.Reports.PCIComplianceReports.EvidenceReportFolder.EvidenceSection2.Section_11;
using NetworkAssessment.Reports.PCIComplianceReports.EvidenceReportFolder.EvidenceSection2.Section_2;
using NetworkAssessment.Reports.PCIComplianceReports.EvidenceReportFolder.EvidenceSection2.Section_3;
using NetworkAssessment.Reports.PCIComplianceReports.EvidenceReportFolder.EvidenceSection2.Section_4;
using NetworkAssessment.Reports.PCIComplianceReports.EvidenceReportFolder.EvidenceSection2.Section_5;
using NetworkAssessment.Reports.PCIComplianceReports.EvidenceReportFolder.EvidenceSection2.Section_6;
using NetworkAssessment.Reports.PCIComplianceReports.EvidenceReportFolder.EvidenceSection2.Section_7;
using NetworkAssessment.Reports.PCIComplianceReports.EvidenceReportFolder.EvidenceSection2.Section_8;
using NetworkAssessment.Reports.PCIComplianceReports.EvidenceReportFolder.EvidenceSection2.Section_9;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.style;
using System.Collections.Generic;

namespace NetworkAssessment.Reports.PCIComplianceReports.EvidenceReportFolder.EvidenceSection2
{
    public class EvidenceSection2
    {
        /// <summary>
        /// Lookup category for IL8NHelper._getstring, so the heading text is localized under this
        /// key group, with the English literal as the fallback.
        /// </summary>
        static string category = "EvidenceSection2";

        public static void AddReportSection(WordDocument doc,
            List<Survey.Model.Survey> surveys, SecurityAssessment sa, AssessmentData na, List<OpenVas7Scan> externalScans, List<OpenVas7Scan> internalScans, IReportStyle _reportStyle, string[] savedServices)
        {
            // The bookmark is placed just before the heading, so a link to "Section2" lands on the
            // section title rather than on the first subsection.
            OfficeWordAPIUtil.AddBookmark("Section2", doc);
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8N.IL8NHelper._getstring(category, "S1", "2 - PCI DSS Evidence of Compliance"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);

            // Only subsections 1, 7 and 8 receive the report style, and only subsection 5 receives
            // savedServices.
            Section_1.Section1.AddReportSection(doc, surveys, sa, na, _reportStyle);
            OfficeWordAPIUtil.AddPageBreak(doc);

            Section_2.Section2.AddReportSection(doc, surveys, sa, na);
            OfficeWordAPIUtil.AddPageBreak(doc);

            Section_3.Section3.AddReportSection(doc, surveys, sa, na);
            OfficeWordAPIUtil.AddPageBreak(doc);

            Section_4.Section4.AddReportSection(doc,surveys, sa, na);
            OfficeWordAPIUtil.AddPageBreak(doc);

            Section_5.Section5.AddReportSection(doc, surveys, sa, na, savedServices);
            OfficeWordAPIUtil.AddPageBreak(doc);

            Section_6.Section6.AddReportSection(doc, surveys, sa, na);
            OfficeWordAPIUtil.AddPageBreak(doc);

            // Sections 7 and 8 take the assessment data before the security assessment, which is
            // the reverse of the order used for subsections 1 to 6.
            Section_7.Section7.AddReportSection(doc, surveys, na, sa, _reportStyle);
            OfficeWordAPIUtil.AddPageBreak(doc);

            Section_8.Section8.AddReportSection(doc, surveys, na, sa, _reportStyle);
            OfficeWordAPIUtil.AddPageBreak(doc);

            // Subsection 9 is built from the surveys alone.
            Section_9.Section9.AddReportSection(doc, surveys);
            OfficeWordAPIUtil.AddPageBreak(doc);

            // Subsection 10 takes the assessment data first, then the security assessment, then
            // the surveys.
            Section_10.Section10.AddReportSection(doc, na, sa, surveys);
            OfficeWordAPIUtil.AddPageBreak(doc);

            // Subsection 11 is the only one that receives the external and internal scan lists,
            // and no page break follows it, so whatever the caller adds next continues on the same
            // page.
            Section_11.Section11.AddReportSection(doc, surveys, externalScans, internalScans);
        }
    }
}
