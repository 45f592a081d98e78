/*
 * Writes the Requirement 1 (firewall) part of a PCI DSS evidence report into a Word document. It
 * adds a bookmark and heading, then a bordered block quoting requirement 1.0, then calls the
 * subsection writers in a fixed sequence. Every writer adds to the same document, so the sequence
 * of calls is the sequence in the output. All subsections get the survey list; 1.3.5 also gets the
 * security assessment, and 1.3.6 and 1.3.8 get the assessment data.
 */
using System.Collections.Generic;
using System.Web;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.Security.SQLite.Data;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey.Builders.PCI;
using NetworkAssessment.Survey.Model;
using Utility;
using NetworkAssessment.Survey.Util;

namespace NetworkAssessment.SQLite.Reports.PCI.Evidence
{
    static public class DssSection1
    {
        /// <summary>
        /// Writes into doc in sequence, so it must be called at the point where section 2.1 belongs
        /// in the report.
        /// </summary>
        public static void AddReportSection(WordDocument doc, List<Survey.Model.Survey> surveys, SecurityAssessment sa, AssessmentData na)
        {

            // =============================================================================
            // Requirement 1
            // =============================================================================
            OfficeApiUtil.AddBookmark("Section2.1", doc);
            OfficeApiUtil.AddParagraph(doc, "2.1 Install and maintain firewall to protect cardholder data", "Heading21", PciEvidence._defaultFontName);
            List<Paragraph> paragraphs = new List<Paragraph>();
            Paragraph p = OfficeApiUtil.GetPCiDssRequirementParagraph("1.0", "Install and maintain a firewall configuration to protect cardholder data.", PciEvidence._defaultFontName, 22);
            paragraphs.Add(p);
            OfficeApiUtil.AddBorderedTextBlock(doc, paragraphs);

            OfficeApiUtil.AddEmptyParagraph(doc);

            DssSection1_1_4.AddReportSection(doc, surveys);

            // Page breaks put 1.1.6 and 1.2 on new pages; the later subsections are separated only
            // by an empty paragraph.
            OfficeApiUtil.AddPageBreak(doc);
            DssSection1_1_6.AddReportSection(doc, surveys);

            OfficeApiUtil.AddPageBreak(doc);
            DssSection1_2.AddReportSection(doc, surveys);

            OfficeApiUtil.AddEmptyParagraph(doc);
            DssSection1_2_1.AddReportSection(doc, surveys);

            OfficeApiUtil.AddEmptyParagraph(doc);
            DssSection1_3_5.AddReportSection(doc, surveys, sa);

            OfficeApiUtil.AddEmptyParagraph(doc);
            DssSection1_3_6.AddReportSection(doc, surveys, na);

            OfficeApiUtil.AddEmptyParagraph(doc);
            DssSection1_3_8.AddReportSection(doc, surveys, na);
        }
    }
}
