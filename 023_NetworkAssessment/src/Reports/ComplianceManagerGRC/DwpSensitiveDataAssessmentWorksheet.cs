/*
 * Produces an Excel workbook as a byte array by turning on section numbers in the given survey and
 * passing it, with the report style and an in-memory stream, to the shared survey-results Excel
 * writer.
 */
using Independentsoft.Office.Spreadsheet;
using Independentsoft.Office.Spreadsheet.Styles;
using NetworkAssessment.Survey.Model;
using System.IO;

namespace NetworkAssessment.Reports.ComplianceManagerGRC
{
    public class DwpSensitiveDataAssessmentWorksheet
    {
        public static byte[] GenerateAssessmentDocumentBytes(style.IReportStyle reportStyle, Survey.Model.Survey data)
        {
            MemoryStream outStream = new MemoryStream();
            data.ShowSectionNumbers = true;
            global::NetworkAssessment.Reports.Util.SurveyResults.GenerateSurveyResultsExcelInformTables(reportStyle, outStream, data, true);
            return outStream.ToArray();
        }
    }
}
