/*
 * Turns on section numbering for the survey and returns the document bytes built by the shared
 * GDPR survey-results generator.
 */
using NetworkAssessment.Reports.Util;
using NetworkAssessment.style;
using System.Data.SqlClient;
using NetworkAssessment.Survey.Model;

using NetworkAssessment.Reports.Customization;

namespace NetworkAssessment.Reports.HIPAAComplianceReports.BrivoLor
{
	public class EPHIValidation
	{

		public static byte[] GenerateAssessmentDocumentBytes( ReportTheme theme, IReportStyle reportStyle, NetworkAssessment.Survey.Model.Survey data )
		{
			// Export Section Numbers
			data.ShowSectionNumbers = true;
			// The flag is set on the caller's survey itself, so the change outlasts this call.
			return SurveyResults.GenerateSurveyResultsGDPRDocumentBytes( theme, reportStyle, data, true );

		}
	}
}
