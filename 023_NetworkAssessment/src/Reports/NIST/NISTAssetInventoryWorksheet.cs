/*
 * Renders a survey through SurveyResults into a memory stream, with section numbering turned on,
 * and returns the stream's contents as a byte array.
 */
using ComplianceMonitor.Core;
using MindFusion.Diagramming;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.style;
using System.IO;
using System.Linq;

namespace NetworkAssessment.Reports.NIST
{
    public class NISTAssetInventoryWorksheet
    {

        public static byte[] GenerateAssessmentDocumentBytes(IReportStyle reportStyle, Survey.Model.Survey data)
        {
            MemoryStream memStream = new MemoryStream();
            // The flag is set on the caller's survey itself, not on a copy, and remains true
            // afterwards.
            data.ShowSectionNumbers = true;

            SurveyResults.GenerateSurveyResultsExcelInformTables(reportStyle, memStream, data, true);

            //Return memStream
            return memStream.ToArray();
        }
    }
}
