/*
 * Returns the GDPR ISO 27001 compliance questionnaire as template bytes, leaving the document
 * build to the survey results generator after turning section numbering on.
 */
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.style;

namespace NetworkAssessment.Reports.GDPR
{
    public class GDPRISO27001ComplianceQuestionnaire
    {
        public static byte[] GenerateAssessmentDocumentBytes(ReportTheme theme, IReportStyle reportStyle, NetworkAssessment.Survey.Model.Survey data)
        {
            // The flag stays set on the passed survey after this method returns.
            data.ShowSectionNumbers = true;
            return SurveyResults.GenerateSurveyResultsGDPRDocumentBytes(theme, reportStyle, data, isTemplate: true);
        }
    }
}
