/*
 * Returns the file-scan validation document as bytes from the shared cyber-liability survey
 * writer, after turning section numbers on in the caller's survey. No trailing flag is passed.
 */
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.style;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Util;

namespace NetworkAssessment.Reports.CyberLiabilityInsuranceReports
{
    public class CLFileScanValidationWorksheet
    {
        public byte[] GenerateAssessmentDocumentBytes(ReportTheme theme, IReportStyle reportStyle, Survey.Model.Survey data)
        {
            data.ShowSectionNumbers = true;
            return SurveyResults.GenerateSurveyResultsCLDocumentBytes(theme, reportStyle, data);
        }
    }
}
