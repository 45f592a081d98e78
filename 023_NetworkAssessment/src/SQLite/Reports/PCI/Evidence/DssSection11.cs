/*
 * Opens requirement 11 with a bookmark, a Heading21 heading and a bordered requirement/guidance
 * block. It then hands off to DssSection11_2_3 and DssSection11_5 in that order, with empty
 * paragraphs between the parts. The surveys and both scan lists are passed straight through to
 * those sections, and this class reads none of them itself.
 */
using System.Collections.Generic;

using Independentsoft.Office.Word;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Builders.PCI;
using NetworkAssessment.Openvas.OpenVas7;

namespace NetworkAssessment.SQLite.Reports.PCI.Evidence
{
    public static class DssSection11
    {
        #region Public Members

        /// <summary>
        /// Font for the requirement and guidance paragraphs; the heading uses
        /// PciEvidence._defaultFontName instead.
        /// </summary>
        public static string _defaultFontName = "Calibri";

        public static void AddReportSection(WordDocument doc, List<NetworkAssessment.Survey.Model.Survey> surveys, List<OpenVas7Scan> externalScans, List<OpenVas7Scan> internalScans)
        {
            OfficeApiUtil.AddBookmark("Section2.11", doc);
            OfficeApiUtil.AddParagraph(doc, "2.11 Regular testing of security systems and processes", "Heading21", PciEvidence._defaultFontName);
            var p1 = OfficeApiUtil.GetPCiDssRequirementParagraph("11", "Regularly test security systems and processes ", _defaultFontName);
            var p2 = new Paragraph();
            var p3 = OfficeApiUtil.GetPCiDssGuidanceParagraph("Vulnerabilities are being discovered continually by malicious individuals and researchers, and being introduced by new software. System components, processes, and custom software should be tested frequently to ensure security controls continue to reflect a changing environment.", _defaultFontName);
            OfficeApiUtil.AddBorderedTextBlock(doc, new List<Paragraph>() { p1, p2, p3 });

            OfficeApiUtil.AddEmptyParagraph(doc);

            // 11.2.3
            DssSection11_2_3.AddReportSection(doc, surveys, externalScans, internalScans);
            // The order of these calls sets the order of the subsections in the document, so
            // 11.2.3 always comes before 11.5.
            OfficeApiUtil.AddEmptyParagraph(doc);
            // 11.5
            DssSection11_5.AddReportSection(doc, surveys);
        }

        #endregion Public Members
    }
}
