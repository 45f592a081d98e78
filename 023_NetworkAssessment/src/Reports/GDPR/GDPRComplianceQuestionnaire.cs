/*
 * Returns GDPR questionnaire Word document bytes through the same SurveyResults call as
 * GDPRCompensatingControls, so the same survey gives the same output through either class.
 */
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.style;

namespace NetworkAssessment.Reports.GDPR
{
    public class GDPRComplianceQuestionnaire
    {
        public static byte[] GenerateAssessmentDocumentBytes(ReportTheme theme, IReportStyle reportStyle, NetworkAssessment.Survey.Model.Survey data)
        {
            // Changes the caller's survey object; the flag remains set after the call.
            data.ShowSectionNumbers = true;
            return SurveyResults.GenerateSurveyResultsGDPRDocumentBytes(theme, reportStyle, data, overrideGDPRFlag: true);
        }

    }
}
