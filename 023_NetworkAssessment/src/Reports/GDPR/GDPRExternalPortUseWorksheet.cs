/*
 * Builds the external port use worksheet as template bytes by having the survey results generator
 * write into an in-memory stream.
 */
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.style;
using System.IO;


namespace NetworkAssessment.Reports.GDPR
{
    public class GDPRExternalPortUseWorksheet
    {
        public static byte[] GenerateAssessmentDocumentBytes(IReportStyle reportStyle, Survey.Model.Survey data)
        {
            var stream = new MemoryStream();
            // Sets the flag on the caller's survey object, so it stays set after this method
            // returns.
            data.ShowSectionNumbers = true;
            SurveyResults.GenerateSurveyResultsExcelInformTablesExternalPortUseWorksheet(reportStyle, stream, data, isTemplate: true);
            return stream.ToArray();
        }
    }
}
