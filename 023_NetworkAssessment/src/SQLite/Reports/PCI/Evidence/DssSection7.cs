/*
 * Writes the heading and the bordered requirement-7 box for section 2.7. It then passes the same
 * document and inputs to DssSection7_1, so subsection 2.7.1 follows straight after this block.
 */
using System.Collections.Generic;
using Independentsoft.Office.Word;
using NLog;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Builders.PCI;
using MindFusion.Charting;
using MindFusion.Charting.WinForms;

namespace NetworkAssessment.SQLite.Reports.PCI.Evidence
{
    public class DssSection7
    {
        /// <summary>
        /// This is the font for the requirement and guidance paragraphs; the heading uses
        /// PciEvidence's font instead. The field is public, static and not readonly, so assigning
        /// it changes the font for every later call.
        /// </summary>
        public static string _defaultFontName = "Calibri";
        
        /// <summary>
        /// Only doc is used directly here. surveys, ad and sa are passed unchanged to the 2.7.1
        /// writer.
        /// </summary>
        public static void AddReportSection(WordDocument doc, List<Survey.Model.Survey> surveys, AssessmentData ad, SecurityAssessment sa)
        {
            OfficeApiUtil.AddBookmark("Section2.7", doc);

            #region TITLE IN n.m. FORMAT
            OfficeApiUtil.AddParagraph(doc, "2.7 Restricted access to cardholder data", "Heading21", PciEvidence._defaultFontName);
            #endregion

            #region COMPOSE A PARAGRAPH AS STATEMENT
            Paragraph p1 = OfficeApiUtil.GetPCiDssRequirementParagraph("7",
                   "Restrict access to cardholder data by business need-to-know", _defaultFontName);
            // A blank paragraph that separates the requirement from its guidance inside the box.
            Paragraph space = new Paragraph();
            Paragraph p2 = OfficeApiUtil.GetPCiDssGuidanceParagraph(
                                "To ensure critical data can only be accessed by authorized personnel, systems and processes" +
                                " must be in place to limit access based on need to know and according to job responsibilities. " +
                                "\"Need to know\" is when access rights are granted to only the least amount of data " +
                                "and privileges needed to perform a job.", _defaultFontName);

            #endregion

            #region ADD THE TEXT AS A BORDERED TEXT BLOCK
            OfficeApiUtil.AddBorderedTextBlock(doc, new List<Paragraph> { p1, space, p2 });
            #endregion

            #region ADD SPACE
            OfficeApiUtil.AddEmptyParagraph(doc);
            #endregion

            // The subsection is written only after the empty paragraph above, so it starts below
            // the box and a blank line.
            DssSection7_1.AddReportSection(doc, surveys, ad, sa);


        }
    }
}
