/*
 * Static counterpart of the other worksheets: it enables section numbering on the survey, then
 * returns the shared GDPR survey-results builder's bytes.
 */
using Independentsoft.Office.Word;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Reports.Util;
using Document = Independentsoft.Office.Word.Document;
using Paragraph = Independentsoft.Office.Word.Paragraph;

namespace NetworkAssessment.Reports.HIPAAComplianceReports.BrivoLor
{
    public class PnPWorksheet
    {
        public static byte[] GenerateAssessmentDocumentBytes(Customization.ReportTheme theme, style.IReportStyle reportStyle, Survey.Model.Survey data)
        {
            // Enabled before the builder call, not after it.
            data.ShowSectionNumbers = true;

            return SurveyResults.GenerateSurveyResultsGDPRDocumentBytes(theme, reportStyle, data, true);
        }


    }
}
