/*
 * Produces bytes for a survey by having SurveyResults fill a memory stream, with section numbers
 * enabled, and then returning that stream as an array.
 */
using ComplianceMonitor.Core;
using MindFusion.Diagramming;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.style;
using System.IO;
using System.Linq;

namespace NetworkAssessment.Reports.NIST
{
    public class NISTApplicationInventoryWorksheet
    {
        public static byte[] GenerateAssessmentDocumentBytes(IReportStyle reportStyle, Survey.Model.Survey data)
        {
            MemoryStream memStream = new MemoryStream();
            // Set before generation so the tables include numbering. The change stays on the
            // passed survey.
            data.ShowSectionNumbers = true;

            SurveyResults.GenerateSurveyResultsExcelInformTables(reportStyle, memStream, data, true);

            //Return memStream
            return memStream.ToArray();
        }
    }
}
