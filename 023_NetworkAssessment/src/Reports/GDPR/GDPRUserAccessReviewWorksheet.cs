/*
 * Writes the survey results as Excel tables into an in-memory stream and returns the stream's
 * contents as the worksheet bytes.
 */
using NetworkAssessment.style;
using NetworkAssessment.Reports.Util;
using System.IO;

namespace NetworkAssessment.Reports.GDPR
{
    public class GDPRUserAccessReviewWorksheet
    {
        public static byte[] GenerateAssessmentDocumentBytes(IReportStyle reportStyle, Survey.Model.Survey data)
        {

            using (MemoryStream outStream = new MemoryStream())
            {
                data.ShowSectionNumbers = true;
                SurveyResults.GenerateSurveyResultsExcelInformTables(reportStyle, outStream, data, true);
                // ToArray copies the data, so the returned array stays usable after the stream is
                // disposed.
                return outStream.ToArray();
            }

        }
    }
}
