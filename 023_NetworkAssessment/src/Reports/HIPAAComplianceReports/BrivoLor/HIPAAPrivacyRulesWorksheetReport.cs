/*
 * Renders the privacy rules worksheet by switching on section numbering, then letting the shared
 * GDPR survey-results builder return the bytes.
 */
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Reports.Util;
using Document = Independentsoft.Office.Word.Document;
using Paragraph = Independentsoft.Office.Word.Paragraph;

namespace NetworkAssessment.Reports.HIPAAComplianceReports.BrivoLor
{
    public class HIPAAPrivacyRulesWorksheetReport
    {
        public byte[] GenerateAssessmentDocumentBytes(Customization.ReportTheme theme, style.IReportStyle reportStyle, Survey.Model.Survey data)
        {
            // Set first, so the builder receives the survey with numbering on.
            data.ShowSectionNumbers = true;
            return SurveyResults.GenerateSurveyResultsGDPRDocumentBytes(theme, reportStyle, data, true);
        }
    }
}
