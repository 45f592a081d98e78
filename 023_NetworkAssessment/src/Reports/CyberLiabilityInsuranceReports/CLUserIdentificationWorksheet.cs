/*
 * Produces the user identification workbook the same way as the other inform-table worksheets. It
 * enables section numbers, lets the generic survey writer fill a memory stream, then returns the
 * stream's bytes.
 */
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.style;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Util;
using System.IO;

namespace NetworkAssessment.Reports.CyberLiabilityInsuranceReports
{
    public class CLUserIdentificationWorksheet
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
