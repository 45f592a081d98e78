/*
 * Renders a survey into in-memory result tables and returns the stream's bytes.
 */
using NetworkDetectiveHelper;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.style;
using System.IO;
using System.Linq;
using Utility;

namespace NetworkAssessment.Reports.NIST
{
    public class NISTExternalInformationSystemWorksheet
    {
        public static byte[] GenerateAssessmentDocumentBytes(IReportStyle reportStyle, Survey.Model.Survey data)
        {
            var ms = new MemoryStream();
            // Set on the caller's survey before rendering so numbering applies; it stays set
            // afterward.
            data.ShowSectionNumbers = true;
            SurveyResults.GenerateSurveyResultsExcelInformTables(reportStyle, ms, data, true);
            return ms.ToArray();
        }
    }
}
