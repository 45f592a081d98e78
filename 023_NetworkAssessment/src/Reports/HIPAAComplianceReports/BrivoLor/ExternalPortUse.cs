/*
 * Switches on section numbering, has the external-port-use Excel worksheet generator write into an
 * in-memory stream, and returns that stream's contents as bytes.
 */
using NetworkAssessment.Reports.Util;
using NetworkAssessment.style;
using System.Data.SqlClient;
using System.IO;
using NetworkAssessment.Survey.Model;

using NetworkAssessment.Reports.Customization;

namespace NetworkAssessment.Reports.HIPAAComplianceReports.BrivoLor
{
	public class ExternalPortUse
	{

		public static byte[] GenerateAssessmentDocumentBytes( ReportTheme theme, IReportStyle reportStyle, NetworkAssessment.Survey.Model.Survey data )
		{
			MemoryStream ms = new MemoryStream();
			// Export Section Numbers
			data.ShowSectionNumbers = true;
			SurveyResults.GenerateSurveyResultsExcelInformTablesExternalPortUseWorksheet( reportStyle, ms, data, true);
			// ToArray copies the whole buffer whatever the stream's position, so no rewind is
			// needed after writing.
			return ms.ToArray();

		}
	}
}
