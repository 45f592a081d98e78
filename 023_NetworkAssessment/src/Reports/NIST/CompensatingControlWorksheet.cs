/*
 * Produces a finished report as a byte array by pointing one of two shared survey-results
 * generators at an in-memory stream. Both entry points turn on section numbering on the passed
 * survey first and differ only in which generator writes the document.
 */
using System.IO;
using System.Linq;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.style;
using NetworkAssessment.Survey.Model;

namespace NetworkAssessment.Reports.NIST
{
    public class CompensatingControlWorksheet
    {
        public static byte[] GenerateAssessmentDocumentBytes(ReportTheme theme, IReportStyle reportStyle, Survey.Model.Survey data)
        {
            MemoryStream ms = new MemoryStream();

            // Set before generation so the generator sees it; the change stays on the caller's
            // survey object afterwards.
            data.ShowSectionNumbers = true;
            NetworkAssessment.Reports.Util.SurveyResults.GenerateSurveyResultsGDPRDocument(theme, reportStyle, ms, data, true, false);
            return ms.ToArray();
        }

        public static byte[] GenerateAssessmentDocumentBytesReportModernization(ReportTheme theme, IReportStyle reportStyle, Survey.Model.Survey data)
        {
            MemoryStream ms = new MemoryStream();

            data.ShowSectionNumbers = true;
            global::NetworkAssessment.Reports.Util.ReportModernUtil.GenerateSurveyResultsGDPRDocumentReportModernization(theme, reportStyle, ms, data, true, false);
            return ms.ToArray();
        }
    }
}
