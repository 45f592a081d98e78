/*
 * Produces worksheet document bytes by turning on section numbering and delegating to the shared
 * GDPR survey-results builder.
 */
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Reports.Util;

namespace NetworkAssessment.Reports.HIPAAComplianceReports.BrivoLor
{
    public class HIPAABreachNotificationRuleWorksheetReport
    {
        public byte[] GenerateAssessmentDocumentBytes(Customization.ReportTheme theme, style.IReportStyle reportStyle, Survey.Model.Survey data)
        {
            // Set ahead of generation, so the builder gets numbering switched on.
            data.ShowSectionNumbers = true;
            return SurveyResults.GenerateSurveyResultsGDPRDocumentBytes(theme, reportStyle, data, true);
        }


        

    }
}
