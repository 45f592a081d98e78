/*
 * Produces the local computer user access review as bytes by marking the survey to show section
 * numbers and handing it to SurveyResults.GenerateSurveyResultsExcelInformTables with review
 * prompts enabled. That call writes into an in-memory stream, whose contents are returned as an
 * array.
 */
using Independentsoft.Office.Word;
using NetworkAssessment;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Util;
using System.IO;
using Table = Independentsoft.Office.Word.Tables.Table;
using TableRow = Independentsoft.Office.Word.Tables.Row;
using System.Security.AccessControl;
using Independentsoft.Office.Word.Sections;
using System.Drawing.Imaging;
using System.Linq;
using NetworkAssessment.Survey.Model;
using System.ServiceModel.Syndication;
using NetworkAssessment.style;

namespace NetworkAssessment.Reports.ComplianceManagerGRC
{
    public class LocalComputerUserAccessReview
    {
        public static byte[] GenerateAssessmentDocumentBytes(NetworkAssessment.style.IReportStyle reportStyle, NetworkAssessment.Survey.Model.Survey data)
        {
            MemoryStream memoryStream = new MemoryStream();

            // This changes the caller's survey object, and the flag stays true after this method
            // returns.
            data.ShowSectionNumbers = true;

            // The stream is passed in empty, so the returned bytes are only what this call writes.
            SurveyResults.GenerateSurveyResultsExcelInformTables(reportStyle, memoryStream, data, addReviewPrompts: true);

            return memoryStream.ToArray();
        }
    }
}
