/*
 * Renders the survey through the shared survey-results document generator into an in-memory stream
 * and returns the resulting bytes.
 */
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.style;
using NetworkAssessment.Survey.Model;
using System.IO;

namespace NetworkAssessment.Reports.CMMC
{
    public class CMMCCompensatingControlWorksheet
    {
        public static byte[] GenerateAssessmentDocumentBytes(ReportTheme theme, IReportStyle reportStyle, Survey.Model.Survey data)
        {
            MemoryStream ms = new MemoryStream();
            // Turns on section numbering on the caller's survey object before rendering, so the
            // change stays on that object after this method returns.
            data.ShowSectionNumbers = true;
            SurveyResults.GenerateSurveyResultsGDPRDocument(theme, reportStyle, ms, data, true, false);
            // ToArray copies the stream's whole content regardless of its current position, so no
            // rewind is needed after writing.
            return ms.ToArray();

        }
    }
}
