/*
 * Produces the assessment document as bytes by turning on section numbers in the survey, then
 * passing it to the shared survey-results generator.
 */
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.style;
using NetworkAssessment.Survey.Model;

namespace NetworkAssessment.Reports.ComplianceManagerGRC
{
    public class SystemInformation
    {
        public static byte[] GenerateAssessmentDocumentBytes(
            ReportTheme theme,
            IReportStyle reportStyle,
            global::NetworkAssessment.Survey.Model.Survey data)
        {
            // This changes the caller's survey object, so section numbers stay on after the call
            // returns.
            data.ShowSectionNumbers = true;

            return Reports.Util.SurveyResults.GenerateSurveyResultsGDPRDocumentBytes(theme, reportStyle, data, true);
        }

    }
}
