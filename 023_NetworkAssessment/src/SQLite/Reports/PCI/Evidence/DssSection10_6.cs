/*
 * Appends the report section for requirement 10.6 to a Word document: a bookmark and heading, then
 * a bordered block with the requirement text, a note line and the guidance text, then one empty
 * paragraph. Neither ad nor sa is read, so the output is always the same fixed text.
 */
using System.Collections.Generic;
using NetworkAssessment.SQLite.Data;
using LumenWorks.Framework.IO.Csv;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Fields;
using Independentsoft.Office.Word.Tables;
using Table   = Independentsoft.Office.Word.Tables.Table;
using Cell    = Independentsoft.Office.Word.Tables.Cell;
using Row     = Independentsoft.Office.Word.Tables.Row;
using Width   = Independentsoft.Office.Word.Tables.Width;
using Value   = Independentsoft.Office.Word.Tables.Value;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.Survey.Builders.PCI;

namespace NetworkAssessment.SQLite.Reports.PCI.Evidence
{
    public class DssSection10_6
    {
        #region Public Members

        /// <summary>
        /// Font for the paragraphs and runs built here; the heading uses
        /// PciEvidence._defaultFontName instead.
        /// </summary>
        public static string _defaultFontName = "Calibri";
        
        // Add Report Section
        public static void AddReportSection(WordDocument doc, AssessmentData ad, SecurityAssessment sa)
        {
            OfficeApiUtil.AddBookmark("Section2.10.2", doc);
            OfficeApiUtil.AddParagraph(doc, "2.10.2 Review logs and security events for all system components", "Heading41", PciEvidence._defaultFontName);
            OfficeApiUtil.AddEmptyParagraph(doc, 1);
            var p1 = OfficeApiUtil.GetPCiDssRequirementParagraph("10.6", "Review logs and security events for all system components to identify anomalies or suspicious activity.", _defaultFontName);
            // p2 and p4 are empty paragraphs that act as blank lines between the requirement, the
            // note and the guidance inside the bordered block.
            var p2 = new Paragraph();
            var p3 = new Paragraph();
            // The note is built from two runs in one paragraph that differ only in their boolean
            // flag, so the "Note: " label is styled apart from its explanation.
            var note = OfficeApiUtil.CreateRun("Note: ", _defaultFontName, 22, true);
            var noteExplanation = OfficeApiUtil.CreateRun("Log harvesting, parsing, and alerting tools may be used to meet this Requirement.", _defaultFontName, 22, false);
            p3.Add(note);
            p3.Add(noteExplanation);
            var p4 = new Paragraph();
            var p5 = OfficeApiUtil.GetPCiDssGuidanceParagraph("Many breaches occur over days or months before being detected. Checking logs daily minimizes the amount of time and exposure of a potential breach. Regular log reviews by personnel or automated means can identify and proactively address unauthorized access to the cardholder data environment. The log review process does not have to be manual. The use of log harvesting, parsing, and alerting tools can help facilitate the process by identifying log events that need to be reviewed.", _defaultFontName);
            // The order of this list is the order in which the paragraphs appear inside the
            // border.
            OfficeApiUtil.AddBorderedTextBlock(doc, new List<Paragraph>() { p1, p2, p3, p4, p5 });
            OfficeApiUtil.AddEmptyParagraph(doc, 1);
        }
        
        #endregion Public Members
    }
}
