namespace NetworkAssessment.Reports.ComplianceManagerGRC {
    using System.IO;

    using NetworkAssessment.Reports.Util;
    using NetworkAssessment.style;
    using NetworkAssessment.Survey.Model;

    /// <summary>
    /// Glue for the NaReport web service and the existing surveyResults report code.
    /// </summary>
    public class ExternalInformationSystemsReview {
        /// <summary>
        /// Builds the survey results workbook for the external information systems review.
        /// </summary>
        /// <param name="reportStyle">The report style.</param>
        /// <param name="data">The survey data.</param>
        /// <returns>The bytes of the generated workbook.</returns>
        public static byte[] GenerateAssessmentDocumentBytes(IReportStyle reportStyle, Survey data) {
            MemoryStream workbookStream = new MemoryStream();

            data.ShowSectionNumbers = true;

            SurveyResults.GenerateSurveyResultsExcelInformTables(reportStyle, workbookStream, data, true);

            return workbookStream.ToArray();
        }
    }
}
