/*
 * Writes section 2.8.1. It adds a bookmark, a heading and a bordered box that holds only the
 * requirement 8.1 statement. It then calls the writers for 8.1.1, 8.1.2, 8.1.5, 8.1.6 and 8.1.7 in
 * that order, with an empty paragraph between each, so the report shows them in that sequence.
 */
using System.Collections.Generic;
using Independentsoft.Office.Word;
using NLog;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Builders.PCI;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.Survey.Util;
using Independentsoft.Office;

namespace NetworkAssessment.SQLite.Reports.PCI.Evidence
{
    /// <summary>
    /// The class is internal, so only code in the same assembly, such as DssSection8, can call it.
    /// </summary>
    internal class DssSection8_1
    {
        public static string _defaultFontName = "Calibri";

        /// <summary>
        /// sa is passed only to the 8.1.6 and 8.1.7 writers, which take it before surveys. The
        /// other three writers take surveys and ad.
        /// </summary>
        public static void AddReportSection(WordDocument doc, List<Survey.Model.Survey> surveys, AssessmentData ad, SecurityAssessment sa)
        {

            OfficeApiUtil.AddBookmark("Section2.8.1", doc);

            #region TITLE IN 9.1.n FORMAT
            OfficeApiUtil.AddParagraph(doc, "2.8.1 Proper User Identification Management for Non-Consumer Users and Administrators", "Heading31", PciEvidence._defaultFontName);
            #endregion

            #region COMPOSE A PARAGRAPH AS METHOD
            Paragraph p1 = OfficeApiUtil.GetPCiDssRequirementParagraph("8.1",
                "Define and implement policies and procedures to ensure proper user identification management for non- " +
                "consumer users and administrators on all system components as follows:", _defaultFontName); //the statement       
            #endregion

            #region ADD THE TEXT AS A BORDERED TEXT BLOCK
            // The box holds only the requirement statement, with no guidance paragraph or spacer.
            OfficeApiUtil.AddBorderedTextBlock(doc, new List<Paragraph> { p1 });
            #endregion


            #region ADD SPACE
            OfficeApiUtil.AddEmptyParagraph(doc);
            #endregion

            DssSection8_1_1.AddReportSection(doc, surveys, ad);

            #region ADD SPACE
            OfficeApiUtil.AddEmptyParagraph(doc);
            #endregion

            DssSection8_1_2.AddReportSection(doc, surveys, ad);

            #region ADD SPACE
            OfficeApiUtil.AddEmptyParagraph(doc);
            #endregion

            DssSection8_1_5.AddReportSection(doc, surveys, ad);

            #region ADD SPACE
            OfficeApiUtil.AddEmptyParagraph(doc);
            #endregion

            DssSection8_1_6.AddReportSection(doc, sa, surveys);

            #region ADD SPACE
            OfficeApiUtil.AddEmptyParagraph(doc);
            #endregion

            DssSection8_1_7.AddReportSection(doc, sa, surveys);
        }
    }
}
