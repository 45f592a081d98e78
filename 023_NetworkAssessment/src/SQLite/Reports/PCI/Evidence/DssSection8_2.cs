/*
 * Writes PCI DSS section 8.2 on user-authentication management, then adds the 8.2.3, 8.2.4 and
 * 8.2.5 subsections in that order. It builds a bordered block that quotes the requirement and the
 * three authentication factors. It then reads the pre-assessment survey's NOAUTH, SMARTCARDS and
 * BIOMETRIC topics into flags. Those flags decide whether a red warning with its note about
 * unauthenticated systems appears, and whether a list of extra authentication methods appears. All
 * output is appended directly to the document body, so the order of calls fixes where each part
 * appears in the report.
 */
using Independentsoft.Office.Word;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey.Builders.PCI;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NetworkAssessment.SQLite.Reports.PCI.Evidence
{
    class DssSection8_2
    {
        public static string _defaultFontName = "Calibri";

        static public void AddReportSection(WordDocument doc, List<NetworkAssessment.Survey.Model.Survey> surveys, AssessmentData ad, SecurityAssessment sa)
        {
            OfficeApiUtil.AddBookmark("Section2.8.2", doc);
            OfficeApiUtil.AddParagraph(doc, "2.8.2 Ensuring proper user-authentication management", "Heading31", PciEvidence._defaultFontName);

            var rPara = OfficeApiUtil.GetPCiDssRequirementParagraph("8.2",
                    "In addition to assigning a unique ID, ensure proper user-authentication management for non-consumer users and administrators on all system components by employing at least one of the following methods to authenticate all users:", _defaultFontName, 22);

            // An empty Paragraph acts as a blank spacer line between the requirement text and the
            // listed factors inside the bordered block.
            Paragraph emptyPara = new Paragraph();

            var iPara1 = OfficeApiUtil.CreateParagraph("*  Something you know, such as a password or passphrase.", HorizontalAlignmentType.Left, _defaultFontName, 22);


            //Build the text block first.  Start with the description of the Requirement as its technical term.
            var iPara2 = OfficeApiUtil.CreateParagraph("*  Something you have, such as a token device or smart card.", HorizontalAlignmentType.Left, _defaultFontName, 22);
            var iPara3 = OfficeApiUtil.CreateParagraph("*  Something you are, such as a biometric.", HorizontalAlignmentType.Left, _defaultFontName, 22);
            OfficeApiUtil.AddBorderedTextBlock(doc, new List<Paragraph>() { rPara, emptyPara, iPara1, iPara2, iPara3 });
            OfficeApiUtil.AddEmptyParagraph(doc);

            // Takes the first survey with the pre-assessment title. The loops below call into it
            // directly, so a survey with this title is expected in the list.
            var parCatSurvey = surveys.GetSurveysWithTitle(PciConstants.TITLE_PRESQ).FirstOrDefault();
            bool hasNoAuthServers = false;
            string note = string.Empty;
            bool hasSmartCards = false;
            bool hasBiometric = false;
            // Only top-level NOAUTH topics are searched here. The response is upper-cased, so
            // "yes" and "Yes" both match. The loop stops at the first match, and only that topic's
            // note is kept.
            foreach (Topic x in parCatSurvey.GetTopicWithId("NOAUTH"))
            {
                if (x.Response.ToUpper() == "YES")
                {
                    hasNoAuthServers = true;
                    note = x.Note;
                    break;
                }
            }
            // SMARTCARDS and BIOMETRIC also search follow-up topics, so a "Yes" given to a
            // follow-up question still sets the flag.
            foreach (Topic x in parCatSurvey.GetTopicOrFollowupTopicWithId("SMARTCARDS"))
            {
                if (x.Response.ToUpper() == "YES")
                {
                    hasSmartCards = true;
                    break;
                }
            }
            foreach (Topic x in parCatSurvey.GetTopicOrFollowupTopicWithId("BIOMETRIC"))
            {
                if (x.Response.ToUpper() == "YES")
                {
                    hasBiometric = true;
                    break;
                }
            }
            

            //Now emit comment if there are servers not configured.
            if (hasNoAuthServers)
            {
                OfficeApiUtil.AddParagraph(doc, "Some systems are present that do not require authentication.  These system, even if not part of the Cardholder Data Environment, may pose a risk.", HorizontalAlignmentType.Left, _defaultFontName, 22, true, false, new Color(System.Drawing.Color.Red));
                OfficeApiUtil.AddEmptyParagraph(doc, 1);

                // The notes paragraph is added only when the matching NOAUTH topic has a note. It
                // is built from two runs, a "Notes:" label and the note text, both in red but with
                // different formatting flags.
                if (!string.IsNullOrEmpty(note))
                {
                    var run0Label = OfficeApiUtil.CreateRun("Notes:", _defaultFontName, 22, true, false, false, new Color(System.Drawing.Color.Red));
                    var run0 = OfficeApiUtil.CreateRun(note, _defaultFontName, 22, false, false, false, new Color(System.Drawing.Color.Red));
                    Paragraph paragraph = new Paragraph();
                    paragraph.Add(run0Label);
                    paragraph.Add(run0);
                    doc.Body.Add(paragraph);
                    OfficeApiUtil.AddEmptyParagraph(doc, 1);
                }
                
            }

            // The introductory sentence appears only when at least one extra factor was reported.
            // Each bullet is then added on its own, so one or both can follow.
            if (hasSmartCards || hasBiometric)
            {
                OfficeApiUtil.AddParagraph(doc, "Along with standard Windows Authentication, we employee:", HorizontalAlignmentType.Left, _defaultFontName, 22);

                if (hasSmartCards)
                {
                    OfficeApiUtil.AddParagraph(doc, "•\tSmart Cards", HorizontalAlignmentType.Left, _defaultFontName, 22, true);
                }
                if (hasBiometric)
                {
                    OfficeApiUtil.AddParagraph(doc, "•\tBiometric Authentication", HorizontalAlignmentType.Left, _defaultFontName, 22, true);
                }
                
            }

            // Subsections follow in numeric order with one blank paragraph between them. Each one
            // checks its own policy rows and may add no table at all.
            DssSection8_2_3.AddReportSection(doc, surveys,sa);
            OfficeApiUtil.AddEmptyParagraph(doc, 1);
            DssSection8_2_4.AddReportSection(doc, surveys, sa);
            OfficeApiUtil.AddEmptyParagraph(doc, 1);
            DssSection8_2_5.AddReportSection(doc, surveys, sa);
        }


        
       
    }
}
