/*
 * Appends the report section for requirement 10.6.2: a bookmark and heading, a bordered block with
 * the requirement and guidance text, and one closing paragraph. That paragraph is built from three
 * runs and points the reader to the "Login Failure by Computer" material. No data is read, so the
 * output is always the same.
 */
using System;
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
    public class DssSection10_6_2
    {
        #region Public Members

        public static string _defaultFontName = "Calibri";

        // Add Report Section
        public static void AddReportSection(WordDocument doc)
        {
            OfficeApiUtil.AddBookmark("Section2.10.2.2", doc);
            OfficeApiUtil.AddParagraph(doc, "2.10.2.2 Review logs of all other system components periodically based on risk management strategy and annual risk assessment", "Heading41", PciEvidence._defaultFontName);
            OfficeApiUtil.AddEmptyParagraph(doc, 1);
            var p1 = OfficeApiUtil.GetPCiDssRequirementParagraph("10.6.2", "Review logs of all other system components periodically based on the organization's policies and risk management strategy, as determined by the organization's annual risk assessment.", _defaultFontName);
            var p2 = new Paragraph();
            // The guidance text itself starts with a "PCI DSS Guidance:" label.
            var p3 = OfficeApiUtil.GetPCiDssGuidanceParagraph("PCI DSS Guidance: Logs for all other system components should also be periodically reviewed to identify indications of potential issues or attempts to gain access to sensitive systems via less-sensitive systems. The frequency of the reviews should be determined by an entity's annual risk assessment.", _defaultFontName);
            OfficeApiUtil.AddBorderedTextBlock(doc, new List<Paragraph>() { p1, p2, p3 });
            OfficeApiUtil.AddEmptyParagraph(doc, 1);


            // The three runs are joined without extra spacing, so the leading and trailing spaces
            // inside the strings keep the words apart.
            var r1 = OfficeApiUtil.CreateRun("See the ", _defaultFontName, 22, true, false);
            // Unlike its neighbours, this run passes an extra true argument, which sets the
            // referenced title apart from the text around it.
            var r2 = OfficeApiUtil.CreateRun("Login Failure by Computer", _defaultFontName, 22, true, false, true);
            var r3 = OfficeApiUtil.CreateRun(" for information on repeated login failures on a system by system basis. This includes, systems that are both within the Cardholder Data Environment as well as other systems.", _defaultFontName, 22, true, false);
            var paragraph = new Paragraph();
            paragraph.Add(r1);
            paragraph.Add(r2);
            paragraph.Add(r3);
            doc.Body.Add(paragraph);
        }
        #endregion Public Members
    }
}
