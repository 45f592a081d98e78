/*
 * Turns the survey into results tables written to an in-memory stream, with section numbering
 * switched on first, and returns the bytes.
 */
using NetworkAssessment.Reports.Util;
using NetworkAssessment.style;
using NetworkAssessment.Survey.Model;
using System.IO;

namespace NetworkAssessment.Reports.UKGDPR
{
    public class UKGDPRAssetInventoryWorksheet
    {
        public static byte[] GenerateAssessmentDocumentBytes(IReportStyle reportStyle, global::NetworkAssessment.Survey.Model.Survey data)
        {
            var MemoryStream = new MemoryStream();

            data.ShowSectionNumbers = true;
            SurveyResults.GenerateSurveyResultsExcelInformTables(reportStyle, MemoryStream, data, true);


            // ToArray copies the whole stream regardless of its position, so no rewind is needed
            // after writing.
            return MemoryStream.ToArray();
        }
    }
}
