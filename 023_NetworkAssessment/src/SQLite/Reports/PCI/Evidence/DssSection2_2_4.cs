/*
 * Writes the PCI DSS 2.2.4 section into the Word document: a bookmark, a heading, the requirement
 * in a bordered block and one fixed paragraph saying that security policies were compared against
 * best practices. No survey content is read to build it.
 */
using System.Collections.Generic;
using Independentsoft.Office.Word;
using NetworkAssessment.Survey.Model;

namespace NetworkAssessment.SQLite.Reports.PCI.Evidence
{
    public static class DssSection2_2_4
    {
        /// <summary>Section 2.2.1.4 — Configure system security parameters to prevent misuse.</summary>
        public static void AddReportSection(
            WordDocument doc,
            List<NetworkAssessment.Survey.Model.Survey> surveys)
        {
            OfficeApiUtil.AddBookmark("Section2.2.1.4", doc);
            OfficeApiUtil.AddParagraph(doc,
                "2.2.1.4 Configure system security parameters to prevent misuse",
                "Heading41", PciEvidence._defaultFontName);

            var pciReq = new List<Paragraph>();
            pciReq.Add(OfficeApiUtil.GetPCiDssRequirementParagraph("2.2.4",
                "Configure system security parameters to prevent misuse.",
                PciEvidence._defaultFontName, 22));
            OfficeApiUtil.AddBorderedTextBlock(doc, pciReq);
            OfficeApiUtil.AddEmptyParagraph(doc);
            OfficeApiUtil.AddParagraph(doc,
                "To examine this requirement, security policies from the sampled systems were examined and compared against known best practices.",
                Independentsoft.Office.Word.HorizontalAlignmentType.Justify,
                PciEvidence._defaultFontName, 22, false, false);
        }
    }
}
