/*
 * Produces the file-scan selection workbook by turning section numbers on and letting the generic
 * inform-table writer fill a memory stream with the survey. The stream's contents come back as a
 * byte array.
 */
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.style;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Util;
using System.IO;

namespace NetworkAssessment.Reports.CyberLiabilityInsuranceReports
{
    public class CLFileScanSelectionWorksheet
    {
        public byte[] GenerateAssessmentDocumentBytes(IReportStyle reportStyle, Survey.Model.Survey data)
        {
            MemoryStream ms = new MemoryStream();
            data.ShowSectionNumbers = true;
            SurveyResults.GenerateSurveyResultsExcelInformTables(reportStyle, ms, data, true);

            return ms.ToArray();
        }
    }
}
