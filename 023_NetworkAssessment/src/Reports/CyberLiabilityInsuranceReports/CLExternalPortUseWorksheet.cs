/*
 * Writes a survey as the external-port-use workbook into a fresh memory stream, using its own
 * SurveyResults writer. Section numbers are enabled on the survey first, and the stream's whole
 * contents are returned as bytes.
 */
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.style;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Util;
using System.IO;

namespace NetworkAssessment.Reports.CyberLiabilityInsuranceReports
{
    public class CLExternalPortUseWorksheet
    {
        public byte[] GenerateAssessmentDocumentBytes(IReportStyle reportStyle, Survey.Model.Survey data)
        {
            MemoryStream ms = new MemoryStream();
            data.ShowSectionNumbers = true;
            SurveyResults.GenerateSurveyResultsExcelInformTablesExternalPortUseWorksheet(reportStyle, ms, data, true);

            return ms.ToArray();
        }
    }
}
