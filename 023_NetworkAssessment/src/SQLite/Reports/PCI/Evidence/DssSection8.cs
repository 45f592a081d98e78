/*
 * Writes section 2.8 on identifying and authenticating access. It adds the heading and a bordered
 * box with the requirement 8 statement, its guidance and a note. It then calls the writers for
 * 8.1, 8.2, 8.3 and 8.5 in that fixed order, with an empty paragraph between them. The same
 * document, surveys and AssessmentData go to each writer, and all except the 8.5 writer also get
 * the SecurityAssessment. The order of these calls is the order in which the subsections appear in
 * the document.
 */
using Independentsoft.Office.Word;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey.Model;
using System;
using System.Collections.Generic;

namespace NetworkAssessment.SQLite.Reports.PCI.Evidence
{
    public class DssSection8
    {
        /// <summary>
        /// This font is used for the requirement, guidance and note runs; the heading uses
        /// PciEvidence's font. It is public, static and can be reassigned.
        /// </summary>
        public static string _defaultFontName = "Calibri";

        public static void AddReportSection(WordDocument doc, List<Survey.Model.Survey> surveys, AssessmentData ad, SecurityAssessment sa)
        {

            OfficeApiUtil.AddBookmark("Section2.8", doc);

                        #region TITLE IN 9.n.k FORMAT
            OfficeApiUtil.AddParagraph(doc, "2.8 Access to Cardholder Data Environment (CDE) system components", "Heading21", PciEvidence._defaultFontName);
            #endregion

            #region COMPOSE A PARAGRAPH AS METHOD
            Paragraph p1 = OfficeApiUtil.GetPCiDssRequirementParagraph("8",
                "Identify and authenticate access to system components", _defaultFontName); //statement of SRT Goal
            // The blank line inside the box between the requirement and the guidance.
            Paragraph space = new Paragraph();                       
            Paragraph p2 = OfficeApiUtil.GetPCiDssGuidanceParagraph(
                "Assigning a unique identification (ID) to each person with access ensures that each individual is uniquely accountable " +
                "for their actions. When such accountability is in place, actions taken on critical data and systems are performed by, " +
                "and can be traced to, known and authorized users and processes. " +
                "The effectiveness of a password is largely determined by the design and implementation of the authentication system- particularly, " +
                "how frequently password attempts can be made by an attacker, and the security methods to protect user passwords at the point of " +
                "entry, during transmission, and while in storage.", _defaultFontName);  //the body           

            // A second blank paragraph, this one between the guidance and the note.
            Paragraph space2 = new Paragraph();
            Paragraph noted = new Paragraph();
            // The note is made of two runs so that only "Note:" is created with the extra true
            // flag. The text after it uses the shorter overload.
            Run notestr = OfficeApiUtil.CreateRun("Note:", _defaultFontName, 22, true);
            Run norestr = OfficeApiUtil.CreateRun(
                " These requirements are applicable for all accounts, including point-of-sale accounts, with administrative capabilities and" +
                " all accounts used to view or access cardholder data or to access systems with cardholder data. This includes accounts used by" +
                " vendors and other third parties (for example, for support or maintenance). These requirements do not apply to accounts used by" +
                " consumers (e.g., cardholders). However, Requirements 8.1.1, 8.2, 8.5, 8.2.3 through 8.2.5, and 8.1.6 through 8.1.8 are not intended to" +
                " apply to user accounts within a point-of-sale payment application that only have access to one card number at a time in order to" +
                " facilitate a single transaction (such as cashier accounts).", _defaultFontName, 22);
            noted.Add(notestr);
            noted.Add(norestr);
            #endregion
            #region ADD THE TEXT AS A BORDERED TEXT BLOCK (The Note is Inside)
            // The box content runs in this order: requirement, blank, guidance, blank, note. The
            // note therefore sits inside the border, not below it.
            OfficeApiUtil.AddBorderedTextBlock(doc, new List<Paragraph> { p1, space, p2, space2, noted });
            #endregion

            #region ADD SPACE
            OfficeApiUtil.AddEmptyParagraph(doc);
            #endregion

            // The subsection writers get the same arguments this method received. They run only
            // after the box and a blank line, so the box always comes first.
            DssSection8_1.AddReportSection(doc, surveys, ad, sa);

            #region ADD SPACE
            OfficeApiUtil.AddEmptyParagraph(doc);
            #endregion

            DssSection8_2.AddReportSection(doc, surveys, ad, sa);

            #region ADD SPACE
            OfficeApiUtil.AddEmptyParagraph(doc);
            #endregion

            DssSection8_3.AddReportSection(doc, surveys, ad, sa);

            #region ADD SPACE
            OfficeApiUtil.AddEmptyParagraph(doc);
            #endregion

            // The 8.5 writer is the only one called without the SecurityAssessment.
            DssSection8_5.AddReportSection(doc, surveys, ad);
        }
    }
}
