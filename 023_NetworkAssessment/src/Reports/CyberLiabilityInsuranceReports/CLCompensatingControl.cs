/*
 * Returns document bytes for a survey from the shared cyber-liability survey writer. Section
 * numbers are switched on first, and true is passed as the writer's final argument.
 */
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.style;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Util;

namespace NetworkAssessment.Reports.CyberLiabilityInsuranceReports
{
    public class CLCompensatingControl
    {
        public byte[] GenerateAssessmentDocumentBytes(ReportTheme theme, IReportStyle reportStyle, Survey.Model.Survey data)
        {
            // The flag is set on the caller's survey object, so it stays on after this call
            // returns.
            data.ShowSectionNumbers = true;
            return SurveyResults.GenerateSurveyResultsCLDocumentBytes(theme, reportStyle, data, true);
        }
    }
}
