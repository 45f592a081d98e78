/*
 * Turns a survey into bytes. SurveyResults writes its tables into an in-memory stream with section
 * numbering switched on, and the stream's whole contents are returned.
 */
using ComplianceMonitor.Core;
using MindFusion.Diagramming;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.style;
using System.IO;
using System.Linq;

namespace NetworkAssessment.Reports.NIST
{
    public class NISTAntivirusVerificationWorksheet
    {

        public byte[] GenerateAssessmentDocumentBytes(IReportStyle reportStyle, Survey.Model.Survey data)
        {
            MemoryStream memStream = new MemoryStream();
            // This changes the caller's survey object, which keeps the setting after the call.
            data.ShowSectionNumbers = true;

            SurveyResults.GenerateSurveyResultsExcelInformTables(reportStyle, memStream, data, true);

            //Return memStream
            return memStream.ToArray();
        }
    }
}
