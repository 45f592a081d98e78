/*
 * Renders the survey's results as an Excel workbook with section numbers shown and returns the
 * workbook bytes.
 */
using System.IO;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.style;

namespace NetworkAssessment.Reports.UKGDPR {
    public class UKGDPRUserAccessReviewWorksheet {
        public static byte[] GenerateAssessmentDocumentBytes(IReportStyle reportStyle, Survey.Model.Survey data) {
            MemoryStream ms = new MemoryStream();

            // This changes the caller's survey object, so the setting stays on after this returns.
            data.ShowSectionNumbers = true;

            global::NetworkAssessment.Reports.Util.SurveyResults.GenerateSurveyResultsExcelInformTables(reportStyle, ms, data, true);

            // ToArray copies the whole stream contents, whatever its current position.
            return ms.ToArray();
        }
    }
}
