/*
 * Builds the personal data validation worksheet as document bytes by handing the survey to the
 * shared GDPR survey results generator.
 */
namespace NetworkAssessment.Reports.GDPR
{
    using Independentsoft.Office.Word;
    using NetworkAssessment.Reports.Customization;
    using NetworkAssessment.Reports.Util;
    using NetworkAssessment.Survey.Model;
    using NetworkAssessment.style;

    public class GDPRPdValidationWorksheet
    {
        public static byte[] GenerateAssessmentDocumentBytes(ReportTheme theme, IReportStyle reportStyle, NetworkAssessment.Survey.Model.Survey data)
        {
            // The flag is set on the caller's survey object, so it stays true after this call
            // returns.
            data.ShowSectionNumbers = true;
            return SurveyResults.GenerateSurveyResultsGDPRDocumentBytes(theme, reportStyle, data, true);
        }
    }
}
