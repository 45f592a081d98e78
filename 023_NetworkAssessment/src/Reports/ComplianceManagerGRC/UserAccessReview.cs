/*
 * Turns the ShowSectionNumbers flag on for the caller's survey object, then has SurveyResults
 * write its Excel-form tables into a MemoryStream, and returns those bytes.
 */
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.style;
using NetworkAssessment.Survey.Model;
using System.IO;

namespace NetworkAssessment.Reports.ComplianceManagerGRC
{
    public class UserAccessReview
    {
        public static byte[] GenerateAssessmentDocumentBytes(IReportStyle reportStyle, Survey.Model.Survey data)
        {
            MemoryStream stream = new MemoryStream();
            data.ShowSectionNumbers = true;
            SurveyResults.GenerateSurveyResultsExcelInformTables(reportStyle, stream, data, true);
            return stream.ToArray();
        }
    }
}
