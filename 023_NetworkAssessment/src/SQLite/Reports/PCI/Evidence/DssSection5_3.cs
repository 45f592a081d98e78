/*
 * Writes the PCI DSS 5.3 evidence section: a bookmark, a heading and a bordered requirement block.
 * It then adds a conclusion chosen from the ADMIN_CONTROL answer in the verification
 * questionnaire.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using Ionic.Zlib;
using NetworkAssessment.Survey.Builders.PCI;

namespace NetworkAssessment.SQLite.Reports.PCI.Evidence
{
    public static class DssSection5_3
    {
        public static void AddReportSection(WordDocument doc, List<Survey.Model.Survey> surveys)
        {
            OfficeApiUtil.AddBookmark("Section2.5.3", doc);

            OfficeApiUtil.AddParagraph(doc, "2.5.3 Ensure that anti-virus mechanisms are running and cannot be disabled unless authorized", "Heading41", PciEvidence._defaultFontName);

            List<Paragraph> paras = new List<Paragraph>();
            paras.Add(OfficeApiUtil.GetPCiDssRequirementParagraph("5.3", "Ensure that anti-virus mechanisms are actively running and cannot be disabled or altered by users, unless specifically authorized by management on a case-by-case basis for a limited time period.", PciEvidence._defaultFontName, 22));

            OfficeApiUtil.AddBorderedTextBlock(doc, paras);

            OfficeApiUtil.AddEmptyParagraph(doc);

            // Both lookups index [0] without checks, so the survey and the ADMIN_CONTROL topic
            // must exist, and a null response throws at ToUpper with nothing here catching it.
            Survey.Model.Survey avSurvey = SurveyHelper.GetSurveysWithTitle(surveys, PciConstants.TITLE_VERIFYQ)[0];
            Topic adminControlTopic = SurveyHelper.GetTopicWithId(avSurvey, "ADMIN_CONTROL")[0];

            // Only verified, in any case, gives the compliance statement; any other answer,
            // including an empty one, gives the two red paragraphs urging remediation.
            if (adminControlTopic.Response.ToUpper() == "VERIFIED")
            {
                OfficeApiUtil.AddParagraph(doc, "All anti-virus software installed on required endpoints within the Cardholder Data Environment are actively running in compliance with established security policy and requirements.", HorizontalAlignmentType.Justified, PciEvidence._defaultFontName, 22, true, true);
            }
            else
            {
                OfficeApiUtil.AddParagraph(doc, "There are one or more instances whereby the anti-virus software installed on endpoints within the Cardholder Data Environment is not configured to prevent software from being disabled or altered by users.", HorizontalAlignmentType.Justified, PciEvidence._defaultFontName, 22, true, false, OfficeApiUtil.redRunColor);
                OfficeApiUtil.AddEmptyParagraph(doc);
                OfficeApiUtil.AddParagraph(doc, "Urgent action should be undertaken to perform a review and evaluation of the system components to execute actions necessary to remediate this situation.", HorizontalAlignmentType.Justified, PciEvidence._defaultFontName, 22, true, true, OfficeApiUtil.redRunColor);
            }
        }
    }
    
}
