/*
 * Renders a survey's results into Excel workbook bytes by having SurveyResults write into an
 * in-memory stream with section numbering switched on.
 */
using Independentsoft.Office.Spreadsheet;
using Independentsoft.Office.Spreadsheet.Styles;
using System.IO;
using static NetworkAssessment.IL8N.IL8NHelper;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.style;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Reports.ComplianceManagerGRC.Util;

namespace NetworkAssessment.Reports.ComplianceManagerGRC {
    public class FileShareIdentificationWorksheet
    {
        public static byte[] GenerateAssessmentDocumentBytes(IReportStyle reportStyle, Survey.Model.Survey data)
        {
            Stream outputStream = new MemoryStream();
			// Sets the flag on the caller's survey object itself, so it stays on after this call
			// returns.
			data.ShowSectionNumbers = true;
			SurveyResults.GenerateSurveyResultsExcelInformTables(reportStyle, outputStream, data, true);
            return ((MemoryStream)outputStream).ToArray();
        }
    }
}
