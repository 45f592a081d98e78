/*
 * Renders a survey into an in-memory report document and returns its bytes, using either the
 * standard results generator or its modernized counterpart.
 */
using NetworkDetectiveHelper;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.style;
using System.IO;
using System.Linq;
using Utility;
using NetworkAssessment.IL8N;

namespace NetworkAssessment.Reports.NIST
{
    public class NISTDetectWorksheet
    {
        public static byte[] GenerateAssessmentDocumentBytes(ReportTheme theme, IReportStyle reportStyle, Survey.Model.Survey data)
        {
            var ms = new MemoryStream();
            // Set on the caller's survey before generating so the output is numbered; the flag
            // stays set after the method returns.
            data.ShowSectionNumbers = true;
            SurveyResults.GenerateSurveyResultsGDPRDocument(theme, reportStyle, ms, data, true);
            // ToArray copies the whole stream whatever its position, so no rewind is needed after
            // writing.
            return ms.ToArray();
        }

        public static byte[] GenerateAssessmentDocumentBytesReportModernization(ReportTheme theme, IReportStyle reportStyle, Survey.Model.Survey data)
        {
            var ms = new MemoryStream();
            data.ShowSectionNumbers = true;
            ReportModernUtil.GenerateSurveyResultsGDPRDocumentReportModernization(theme, reportStyle, ms, data, true);
            return ms.ToArray();
        }
    }
}
