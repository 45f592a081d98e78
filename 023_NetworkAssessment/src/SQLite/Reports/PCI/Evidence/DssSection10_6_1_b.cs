/*
 * Writes the report section for requirement 10.6.1.b: a bordered block with the requirement and
 * four bullet lines, then a conclusion drawn from every survey with the PRESQ title. If any such
 * survey answers YES to LOG_REVIEWED, a compliance statement and the review method follow.
 * Otherwise two red paragraphs call for urgent action.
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
    public class DssSection10_6_1_b
    {
        #region Public Members

        public static string _defaultFontName = "Calibri";

        // Add Report Section
        public static void AddReportSection(WordDocument doc, List<NetworkAssessment.Survey.Model.Survey> surveys)
        {
            OfficeApiUtil.AddBookmark("Section2.10.2.1", doc);
            OfficeApiUtil.AddParagraph(doc, "2.10.2.1 Daily review of security events including logs of system components, critical system components, and servers that perform security functions", "Heading41", PciEvidence._defaultFontName);
            OfficeApiUtil.AddEmptyParagraph(doc, 1);
            var p1 = OfficeApiUtil.GetPCiDssRequirementParagraph("10.6.1.b", "Review the following at least daily:", _defaultFontName);
            var p2 = new Paragraph();
            // The bullets are literal "* " text in plain paragraphs, not Word list formatting.
            var p3 = OfficeApiUtil.CreateParagraph("* All security events", HorizontalAlignmentType.Left, _defaultFontName, 22, false, false);
            var p4 = OfficeApiUtil.CreateParagraph("* Logs of all system components that store, process, or transmit CHD and/or SAD, or that could impact the security of CHD and/or SAD", HorizontalAlignmentType.Left, _defaultFontName, 22, false, false);
            var p5 = OfficeApiUtil.CreateParagraph("* Logs of all critical system components", HorizontalAlignmentType.Left, _defaultFontName, 22, false, false);
            var p6 = OfficeApiUtil.CreateParagraph("* Logs of all servers and system components that perform security functions (for example, firewalls, intrusion-detection systems/intrusion-prevention systems (IDS/IPS), authentication servers, e-commerce redirection servers, etc.).", HorizontalAlignmentType.Left, _defaultFontName, 22, false, false);
            OfficeApiUtil.AddBorderedTextBlock(doc, new List<Paragraph>() { p1, p2, p3, p4, p5, p6 });
            OfficeApiUtil.AddEmptyParagraph(doc, 1);

            // These defaults mean that with no PRESQ surveys, or no YES answer, the red
            // non-compliance text is written and the method values stay empty.
            bool reviewForSecurityEvents = false;
            string reviewCategory = string.Empty;
            string reviewMethodNarrative = string.Empty;
            var presqs = SurveyHelper.GetSurveysWithTitle(surveys, PciConstants.TITLE_PRESQ);
            // Each break leaves only its inner loop, so every PRESQ survey is visited.
            // reviewForSecurityEvents stays true once set, while reviewCategory and
            // reviewMethodNarrative are overwritten, so the last survey with a LOG_REVIEW_METHOD
            // topic supplies them.
            foreach (var presq in presqs)
            {
                var reviewForSecurityEventsList = SurveyHelper.GetTopicWithId(presq, "LOG_REVIEWED");
                foreach(var rfse in reviewForSecurityEventsList)
                {
                    // The comparison ignores case but needs exactly "YES"; each Response must be
                    // non-null for ToUpper to succeed.
                    if (rfse.Response.ToUpper() == "YES")
                    {
                        reviewForSecurityEvents = true;
                        break;
                    }
                }
                var reviewCategoryList = SurveyHelper.GetTopicWithId(presq, "LOG_REVIEW_METHOD");
                foreach (var rc in reviewCategoryList)
                {
                    // Only the first method topic of each survey is used; its Note holds the
                    // free-text narrative shown when the category is OTHER.
                    reviewCategory = rc.Response;
                    reviewMethodNarrative = rc.Note;
                    break;
                }
            }

            if (!reviewForSecurityEvents)
            {
                OfficeApiUtil.AddParagraph(doc, "Due to a lapse in performing the periodic evaluation mandated by this requirement, the Cardholder Data Environment may potentially be exposed to unknown security threats.", HorizontalAlignmentType.Left, _defaultFontName, 22, true, true, new Independentsoft.Office.Word.Color("red"));
                OfficeApiUtil.AddEmptyParagraph(doc, 1);
                OfficeApiUtil.AddParagraph(doc, "Urgent action should be undertaken to perform a review security logs and enact a procedure for on-going log review either through manual or automated means.", HorizontalAlignmentType.Left, _defaultFontName, 22, true, true, new Independentsoft.Office.Word.Color("red"));
            }
            else
            {
                OfficeApiUtil.AddParagraph(doc, "Logs are reviewed in compliance with this standard.", HorizontalAlignmentType.Left, _defaultFontName, 22, true, false);
                OfficeApiUtil.AddEmptyParagraph(doc, 1);

                // "OTHER" in any case prints the narrative from the topic's Note; any other value,
                // including an empty one, is printed after a label.
                if (reviewCategory.ToUpper() == "OTHER")
                {
                    OfficeApiUtil.AddParagraph(doc, "Logs are reviewed through the methodology described below:", HorizontalAlignmentType.Left, _defaultFontName, 22, true, false);
                    OfficeApiUtil.AddParagraph(doc, reviewMethodNarrative, HorizontalAlignmentType.Left, _defaultFontName, 22, false, false);
                }
                else
                {
                    // Label and value are separate runs in one paragraph so they can be styled
                    // apart; no space is added between them.
                    var r1 = OfficeApiUtil.CreateRun("Method used to review logs:", _defaultFontName, 22, true, false);
                    var r2 = OfficeApiUtil.CreateRun(reviewCategory, _defaultFontName, 22, false, false);
                    var paragraph = new Paragraph();
                    paragraph.Add(r1);
                    paragraph.Add(r2);
                    doc.Body.Add(paragraph);
                }
            }
        }

        #endregion Public Members
    }
}
