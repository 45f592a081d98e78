/*
 * Writes the PCI DSS requirement 9 physical-access evidence. DssSection9 quotes requirement 9 and
 * its guidance, then passes the same document to DssSection9_1. DssSection9_1 quotes requirement
 * 9.1 and states whether badge or key access control is in place, based on the pre-questionnaire's
 * ACCESS_CONTROL answers.
 */
using System.Collections.Generic;
using NetworkAssessment.Survey.Builders.PCI;
using NetworkAssessment.Survey.Util;


namespace NetworkAssessment.SQLite.Reports.PCI.Evidence
{
    public class DssSection9
    {
        public static string _defaultFontName = "Calibri";

        public static void AddReportSection(Independentsoft.Office.Word.WordDocument doc, List<Survey.Model.Survey> surveys)
        {

            OfficeApiUtil.AddBookmark("Section2.9", doc);
            OfficeApiUtil.AddParagraph(doc, "2.9 Controlling physical access to cardholder data", "Heading21", PciEvidence._defaultFontName);

            var pciParagraph = OfficeApiUtil.GetPCiDssRequirementParagraph("9", "Restrict physical access to cardholder data", _defaultFontName, 22);
            // This paragraph is left empty and acts as a spacer between the requirement and the
            // guidance in the bordered block.
            var note = new Independentsoft.Office.Word.Paragraph();
            var guidance = OfficeApiUtil.GetPCiDssGuidanceParagraph("Any physical access to data or systems that house cardholder data provides the opportunity for individuals to access devices or data and to remove systems or hardcopies, and should be appropriately restricted. For the purposes of Requirement 9, \"onsite personnel\" refers to full-time and part-time employees, temporary employees, contractors and consultants who are physically present on the entity's premises. A \"visitor\" refers to a vendor, guest of any onsite personnel, service workers, or anyone who needs to enter the facility for a short duration, usually not more than one day. \"Media\" refers to all paper and electronic media containing cardholder data.", _defaultFontName, 22);

            OfficeApiUtil.AddBorderedTextBlock(doc, new List<Independentsoft.Office.Word.Paragraph>()
                {
                    pciParagraph,
                    note,
                    guidance
                });

            OfficeApiUtil.AddEmptyParagraph(doc);

            // Called last so that the 9.1 content follows the section 2.9 block.
            DssSection9_1.AddReportSection(doc, surveys);
        }
    }

    class DssSection9_1
    {
        public static string _defaultFontName = "Calibri";

        /// <summary>
        /// Appends requirement 9.1 in a bordered block, followed by one statement about physical
        /// access controls.
        /// </summary>
        public static void AddReportSection(Independentsoft.Office.Word.WordDocument doc, List<Survey.Model.Survey> surveys)
        {
            OfficeApiUtil.AddBookmark("Section2.9.1", doc);
            OfficeApiUtil.AddParagraph(doc, "2.9.1 Facility entry controls and monitoring physical access to systems in the cardholder data environment", "Heading31", PciEvidence._defaultFontName);


            var pciDssReq = OfficeApiUtil.GetPCiDssRequirementParagraph("9.1", "Use appropriate facility entry controls to limit and monitor physical access to systems in the cardholder data environment.", _defaultFontName, 22);
            OfficeApiUtil.AddBorderedTextBlock(doc, new List<Independentsoft.Office.Word.Paragraph>()
                {
                    pciDssReq
                });

            OfficeApiUtil.AddEmptyParagraph(doc);


            // Every pre-questionnaire survey is scanned, not just the first, and a YES (any case)
            // in any of them sets the flag. The break leaves only the inner loop, so later surveys
            // are still walked but cannot clear the flag.
            bool hasBadgeSystem = false;

            foreach (var presq in SurveyHelper.GetSurveysWithTitle(surveys, PciConstants.TITLE_PRESQ))
            {
                foreach (var questionAndAnswer in SurveyHelper.GetTopicWithId(presq, "ACCESS_CONTROL"))
                {
                    if (questionAndAnswer.Response.ToUpper() == "YES")
                    {
                        hasBadgeSystem = true;
                        break;
                    }
                }
            }

            // When no matching survey or topic exists, the flag stays false and the negative
            // statement is written in red.
            if (hasBadgeSystem)
            {
                OfficeApiUtil.AddParagraph(doc, $"Access to systems in the Cardholder Data Environment is limited through use of authorized badges read by badge readers that operate door controls, or 2) door lock keys.", Independentsoft.Office.Word.HorizontalAlignmentType.Left, _defaultFontName, 22, true, false);
            }
            else
            {
                OfficeApiUtil.AddParagraph(doc, $"Access to systems in the Cardholder Data Environment is not limited through use of authorized badges read by badge readers that operate door controls, or 2) door lock keys.", Independentsoft.Office.Word.HorizontalAlignmentType.Left, _defaultFontName, 22, true, true, new Independentsoft.Office.Word.Color("red"));
            }

        }
    }

}
