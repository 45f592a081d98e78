namespace NetworkAssessment.Reports.ComplianceManagerGRC
{
    using System.Linq;
    using System.IO;

    using Survey.Model;
    using Independentsoft.Office.Spreadsheet;

    /// <summary>
    /// Asset Inventory worksheet
    /// </summary>
    public class AssetInventoryWorksheet
    {
        /// <summary>
        /// Generates Assessment document bytes
        /// </summary>
        /// <param name="reportStyle">report style</param>
        /// <param name="data">survey data</param>
        /// <returns>document body bytes</returns>
        public static byte[] GenerateAssessmentDocumentBytes(style.IReportStyle reportStyle, Survey data)
        {
            // create output stream
            MemoryStream s = new MemoryStream();

            data.ShowSectionNumbers = true;
            Reports.Util.SurveyResults.GenerateSurveyResultsExcelInformTables(reportStyle, s, data, true);

            // return body document
            return s.ToArray();
        }
    }
}
