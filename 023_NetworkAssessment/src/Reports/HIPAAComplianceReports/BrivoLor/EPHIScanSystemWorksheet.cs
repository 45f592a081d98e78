/*
 * Enables section numbers on the survey, then returns the bytes that the shared GDPR
 * survey-results generator builds from the theme, style and survey.
 */
using NetworkAssessment.Reports.Util;
using NetworkAssessment.style;
using System.Data.SqlClient;
using NetworkAssessment.Survey.Model;

using NetworkAssessment.Reports.Customization;
namespace NetworkAssessment.Reports.HIPAAComplianceReports.BrivoLor
{
	public class EPHIScanSystemWorksheet
	{

		public static byte[] GenerateAssessmentDocumentBytes( ReportTheme theme, IReportStyle reportStyle, NetworkAssessment.Survey.Model.Survey data )
		{
			// Export Section Numbers
			data.ShowSectionNumbers = true;
			// Setting the flag changes the caller's survey object, so it stays on after this
			// returns.
			return SurveyResults.GenerateSurveyResultsGDPRDocumentBytes(theme, reportStyle, data, true);

		}
	}
}
