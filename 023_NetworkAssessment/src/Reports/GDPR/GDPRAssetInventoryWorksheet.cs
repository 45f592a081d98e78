/*
 * Produces the GDPR asset inventory as Excel workbook bytes by enabling section numbers on the
 * survey and rendering it through SurveyResults with the GDPR override set.
 */
using NetworkAssessment.Reports.Util;
using NetworkAssessment.style;
using System.IO;
using System.Linq;

namespace NetworkAssessment.Reports.GDPR
{
    public class GDPRAssetInventoryWorksheet
    {

        public static byte[] GenerateAssessmentDocumentBytes(IReportStyle reportStyle, NetworkAssessment.Survey.Model.Survey data)
        {
            MemoryStream memoryStream = new MemoryStream();
            
            // Changes the caller's survey object, so the flag stays set after this returns.
            data.ShowSectionNumbers = true;
            SurveyResults.GenerateSurveyResultsExcelInformTables(reportStyle, memoryStream, data, overrideGDPRFlag: true);
            return memoryStream.ToArray();
        }

    }
}
