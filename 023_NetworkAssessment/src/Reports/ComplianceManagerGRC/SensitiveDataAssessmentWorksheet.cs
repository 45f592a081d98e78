/*
 * Produces a survey's results as Excel bytes. It turns on section numbering in the passed survey,
 * which changes the caller's object. SurveyResults then writes the workbook into a memory stream
 * using the given style, and the stream's contents are returned.
 */
using System.Linq;
using NetworkAssessment.style;

namespace NetworkAssessment.Reports.ComplianceManagerGRC
{
    using System.IO;
    using Independentsoft.Office.Spreadsheet;
    using Newtonsoft.Json.Linq;
    using NetworkAssessment.Reports.Util;
    using NetworkAssessment.Survey.Model;

    public class SensitiveDataAssessmentWorksheet
    {
        public static byte[] GenerateAssessmentDocumentBytes(IReportStyle reportStyle, global::NetworkAssessment.Survey.Model.Survey data)
        {
            var bytesStream = new MemoryStream();

            data.ShowSectionNumbers = true;
            
            SurveyResults.GenerateSurveyResultsExcelInformTables(reportStyle, bytesStream, data, true);

            return bytesStream.ToArray();
        }
    }
}
