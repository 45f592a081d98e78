/*
 * Builds the questionnaire bytes through ReportModernUtil's modernization writer instead of
 * SurveyResults. Section numbers are enabled, and no trailing flag argument is passed.
 */
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.style;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Util;

namespace NetworkAssessment.Reports.CyberLiabilityInsuranceReports
{
	public class CLCyberLiabilityQuestionnaire2
	{
		public byte[] GenerateAssessmentDocumentBytes(ReportTheme theme, IReportStyle reportStyle, Survey.Model.Survey data)
		{
			data.ShowSectionNumbers = true;
			return ReportModernUtil.GenerateSurveyResultsCLDocumentBytesReportModernization(theme, reportStyle, data);
		}
	}
}
