/*
 * Works like the compensating-control generator, but the bytes come from ReportModernUtil's
 * modernization writer. Section numbers are enabled on the caller's survey, and true is passed as
 * the last argument.
 */
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.style;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Util;

namespace NetworkAssessment.Reports.CyberLiabilityInsuranceReports
{
    public class CLCompensatingControl2
    {
        public byte[] GenerateAssessmentDocumentBytes(ReportTheme theme, IReportStyle reportStyle, Survey.Model.Survey data)
        {
            data.ShowSectionNumbers = true;
            return ReportModernUtil.GenerateSurveyResultsCLDocumentBytesReportModernization(theme, reportStyle, data, true);
        }
    }
}
