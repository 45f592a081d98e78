/*
 * Generates a report document for a survey into memory and returns its contents as a byte array,
 * via either the standard or the modernized results generator.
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
    public class NISTRespondWorksheet
    {
        public static byte[] GenerateAssessmentDocumentBytes(ReportTheme theme, IReportStyle reportStyle, Survey.Model.Survey data)
        {
            var ms = new MemoryStream();
            // The caller's survey keeps ShowSectionNumbers true after this call; it is set first
            // so the generator sees it.
            data.ShowSectionNumbers = true;
            SurveyResults.GenerateSurveyResultsGDPRDocument(theme, reportStyle, ms, data, true);
            return ms.ToArray();
        }

        public static byte[] GenerateAssessmentDocumentBytesReportModernization(ReportTheme theme, IReportStyle reportStyle, Survey.Model.Survey data)
        {
            var ms = new MemoryStream();
            data.ShowSectionNumbers = true;
            ReportModernUtil.GenerateSurveyResultsGDPRDocumentReportModernization(theme, reportStyle, ms, data, true);
            // ToArray copies everything written.
            return ms.ToArray();
        }
        
    }
}
