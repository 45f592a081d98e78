/*
 * Renders a survey to spreadsheet bytes. It sets ShowSectionNumbers to true on the given survey,
 * has SurveyResults.GenerateSurveyResultsExcelInformTables write into a memory stream, and then
 * returns the contents of that stream.
 */
using NetworkAssessment.Survey.Model;
using System.IO;
using System.Linq;
using Independentsoft.Office.Spreadsheet;
using Independentsoft.Office.Spreadsheet.Styles;
using NetworkAssessment.Reports.Util;
using static NetworkAssessment.Reports.Util.SurveyResults;

namespace NetworkAssessment.Reports.ComplianceManagerGRC
{
    public class EnterpriseApplicationInventoryWorksheet
    {
        public static byte[] GenerateAssessmentDocumentBytes(style.IReportStyle reportStyle, Survey.Model.Survey data)
        {
            MemoryStream stream = new MemoryStream();

            data.ShowSectionNumbers = true;

            Reports.Util.SurveyResults.GenerateSurveyResultsExcelInformTables(reportStyle, stream, data, true);

            // ToArray copies the whole buffer, whatever the stream position is after writing.
            return stream.ToArray();
        }
    }
}
