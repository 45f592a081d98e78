/*
 * Appends the top-level report section 2.2 on vendor-supplied defaults: a bookmark, a heading, a
 * bordered block with requirement 2 and its guidance, then seven subsection writers called in a
 * fixed order with an empty paragraph between them. Each writer appends to the same document body,
 * so the order of the calls is the order of the subsections in the report.
 */
using System.Collections.Generic;
using Independentsoft.Office;
using Independentsoft.Office.Word;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.SQLite.Reports.PCI.Evidence;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.Survey.Builders;

namespace NetworkAssessment.SQLite.Reports.PCI.Evidence
{
    public static class DssSection2
    {
        /// <summary>
        /// The survey list goes to every subsection, and na goes to all of them except
        /// DssSection2_2_4, which takes only the surveys.
        /// </summary>
        public static void AddReportSection(WordDocument doc, List<Survey.Model.Survey> surveys, SecurityAssessment sa, AssessmentData na)
        {
            OfficeApiUtil.AddBookmark("Section2.2", doc);
            OfficeApiUtil.AddParagraph(doc, "2.2 Prohibition of vendor-supplied default password for systems and security parameters", "Heading21", PciEvidence._defaultFontName);
            
            List<Paragraph> parSecText = new List<Paragraph>();

            Paragraph parHead = OfficeApiUtil.GetPCiDssRequirementParagraph("2", "Do not use vendor-supplied defaults for system passwords and other security parameters.", PciEvidence._defaultFontName, 22);
            Paragraph parBlank = new Paragraph();
            Paragraph parGuidance = OfficeApiUtil.GetPCiDssGuidanceParagraph("Malicious individuals (external and internal to an entity) often use vendor default passwords and other vendor default settings to compromise systems. These passwords and settings are well known by hacker communities and are easily determined via public information.", PciEvidence._defaultFontName, 22);

            parSecText.Add(parHead);
            parSecText.Add(parBlank);
            parSecText.Add(parGuidance);

            // The block holds the requirement, a blank paragraph and the guidance, in that order.
            OfficeApiUtil.AddBorderedTextBlock(doc, parSecText);
            OfficeApiUtil.AddEmptyParagraph(doc);

            // No empty paragraph follows the last subsection, so any spacing after section 2.2
            // comes from the caller.
            DssSection2_1.AddReportSection(doc, surveys, na);
            OfficeApiUtil.AddEmptyParagraph(doc);
            DssSection2_2_1.AddReportSection(doc, surveys, na);
            OfficeApiUtil.AddEmptyParagraph(doc);
            DssSection2_2_2.AddReportSection(doc, surveys, na);
            OfficeApiUtil.AddEmptyParagraph(doc);
            DssSection2_2_3.AddReportSection(doc, surveys, na);
            OfficeApiUtil.AddEmptyParagraph(doc);
            DssSection2_2_4.AddReportSection(doc, surveys);
            OfficeApiUtil.AddEmptyParagraph(doc);
            DssSection2_2_5.AddReportSection(doc, surveys, na);
            OfficeApiUtil.AddEmptyParagraph(doc);
            DssSection2_3.AddReportSection(doc, surveys, na);


        }
    }
}
