namespace NetworkAssessment.Reports.ComplianceManagerGRC {
    using System.IO;

    using NetworkAssessment.Reports.Util;
    using NetworkAssessment.style;
    using NetworkAssessment.Survey.Model;

    /// <summary>
    /// Glue for the NaReport web service and the existing surveyResults report code.
    /// </summary>
    public class ExternalPortUseReview {
        /// <summary>
        /// Compliance Manager GRC Master Network Core Survey External Port Use.
        /// </summary>
        /// <param name="reportStyle"> report style. </param>
        /// <param name="data"> report data. </param>
        /// <returns> Compliance Manager GRC Master Network Core Survey External Port Use bytes. </returns>
        public static byte[] GenerateAssessmentDocumentBytes(IReportStyle reportStyle, Survey data) {
            MemoryStream workbookStream = new MemoryStream();

            data.ShowSectionNumbers = true;

            SurveyResults.GenerateSurveyResultsExcelInformTablesExternalPortUseWorksheet(reportStyle, workbookStream, data, true);

            return workbookStream.ToArray();
        }
    }
}
