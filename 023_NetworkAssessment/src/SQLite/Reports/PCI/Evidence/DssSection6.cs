/*
 * Writes section 2.6 of the PCI evidence report into a Word document. It adds a bookmark and
 * heading, then a bordered box holding the requirement 6 text and its guidance, then each
 * subsection in turn. Every DssSection6_x class appends straight to the shared WordDocument body,
 * so the order of the calls here is the order in the report. Subsection 6.1 reads only the
 * surveys, while 6.2, 6.4 and 6.5 also receive the assessment data.
 */
namespace NetworkAssessment.SQLite.Reports.PCI.Evidence
{
    using Independentsoft.Office.Word;
    using Independentsoft.Office.Word.Tables;
    using NetworkAssessment.Reports;
    using NetworkAssessment.Reports.NetworkAssessmentReports;
    using NetworkAssessment.SQLite.Data;
    using NetworkAssessment.Survey.Builders.PCI;
    using NetworkAssessment.Survey.Model;
    using NetworkAssessment.Survey.Util;
    using System.Collections.Generic;

    public static class DssSection6
    {

        public static void AddReportSection(WordDocument doc, List<NetworkAssessment.Survey.Model.Survey> surveys, SecurityAssessment sa, AssessmentData na)
        {
            // The bookmark name follows the heading number, Section2.6 for heading 2.6, as in the
            // subsections.
            OfficeApiUtil.AddBookmark("Section2.6", doc);
            OfficeApiUtil.AddParagraph(doc, "2.6 Develop and maintain secure systems and applications", "Heading21", PciEvidence._defaultFontName);

            List<Paragraph> paragraphs = new List<Paragraph>();
            Paragraph requirementSample = OfficeApiUtil.GetPCiDssRequirementParagraph("6", "Develop and maintain secure systems and applications.", PciEvidence._defaultFontName);
            // The empty paragraph gives a blank line between the requirement text and the guidance
            // inside the same box.
            paragraphs.Add(requirementSample); paragraphs.Add(new Paragraph());

            Paragraph paragraph = OfficeApiUtil.GetPCiDssGuidanceParagraph(@"Unscrupulous individuals use security vulnerabilities to gain privileged access to systems. Many of these vulnerabilities are fixed by vendor-provided security patches, which must be installed by the entities that manage the systems. All systems must have all appropriate software patches to protect against the exploitation and compromise of cardholder data by malicious individuals and malicious software. Note: Appropriate software patches are those patches that have been evaluated and tested sufficiently to determine that the patches do not conflict with existing security configurations. For in-house developed applications, numerous vulnerabilities can be avoided by using standard system development processes and secure coding techniques.", PciEvidence._defaultFontName);
            paragraphs.Add(paragraph);

            // One bordered block holds both the requirement and the guidance, and a spacer
            // paragraph follows it before the first subsection.
            OfficeApiUtil.AddBorderedTextBlock(doc, paragraphs);
            OfficeApiUtil.AddEmptyParagraph(doc);

            DssSection6_1.AddReportSection(doc, surveys);
            OfficeApiUtil.AddEmptyParagraph(doc, 1);
            DssSection6_2.AddReportSection(doc, na, surveys);
            OfficeApiUtil.AddEmptyParagraph(doc, 1);
            // DssSection6_4 writes its content under the 2.6.3 heading, so the printed numbering
            // runs 2.6.1, 2.6.2 and 2.6.3 for requirements 6.1, 6.2 and 6.4.
            DssSection6_4.AddReportSection(doc, na, surveys);
            OfficeApiUtil.AddEmptyParagraph(doc, 1);
            DssSection6_5.AddReportSection(doc, na, surveys);
        }

    }
}
