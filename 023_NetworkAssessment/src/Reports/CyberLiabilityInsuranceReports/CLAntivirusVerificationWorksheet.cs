/*
 * Turns a survey into an Excel inform-table workbook held in memory and returns its bytes. Section
 * numbering is switched on first, then the shared survey-results writer fills the stream.
 */
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.style;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Util;
using System.IO;

namespace NetworkAssessment.Reports.CyberLiabilityInsuranceReports
{
    public class CLAntivirusVerificationWorksheet
    {
        public byte[] GenerateAssessmentDocumentBytes(IReportStyle reportStyle, Survey.Model.Survey data)
        {
            MemoryStream ms = new MemoryStream();
            data.ShowSectionNumbers = true;
            SurveyResults.GenerateSurveyResultsExcelInformTables(reportStyle, ms, data, true);

            // ToArray copies the stream's whole buffer, whatever its current position.
            return ms.ToArray();
        }
    }
}
