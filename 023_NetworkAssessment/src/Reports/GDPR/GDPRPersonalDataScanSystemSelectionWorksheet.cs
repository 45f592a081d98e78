/*
 * Builds the personal data scan system selection worksheet as document bytes by passing the survey
 * to the shared GDPR survey results generator.
 */
namespace NetworkAssessment.Reports.GDPR
{
    using NetworkAssessment.Reports.Customization;
    using NetworkAssessment.Reports.Util;
    using NetworkAssessment.Survey.Model;
    using NetworkAssessment.style;

    public class GDPRPersonalDataScanSystemSelectionWorksheet
    {
        public static byte[] GenerateAssessmentDocumentBytes(ReportTheme theme, IReportStyle reportStyle, NetworkAssessment.Survey.Model.Survey data)
        {
            // Section numbering is switched on in the passed survey itself, so the caller sees it
            // afterwards.
            data.ShowSectionNumbers = true;
            return SurveyResults.GenerateSurveyResultsGDPRDocumentBytes(theme, reportStyle, data, true);
        }
    }
}
