/*
 * Builds the questionnaire document bytes from a survey. Section numbers are enabled, and the
 * shared cyber-liability writer is called with three arguments, without the trailing true flag
 * that the compensating-control generator passes.
 */
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.style;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Util;

namespace NetworkAssessment.Reports.CyberLiabilityInsuranceReports
{
    public class CLCyberLiabilityQuestionnaire
    {
        public byte[] GenerateAssessmentDocumentBytes(ReportTheme theme, IReportStyle reportStyle, Survey.Model.Survey data)
        {
            data.ShowSectionNumbers = true;
            return SurveyResults.GenerateSurveyResultsCLDocumentBytes(theme, reportStyle, data);
        }
    }
}
