/*
 * Produces a Word survey-results document as a byte array. It turns on section numbering for the
 * survey, has SurveyResults write the document into an in-memory stream, then returns that
 * stream's bytes.
 */
using System.IO;
using System.Linq;
using Independentsoft.Office.Word;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.style;
using MindFusion.Charting;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Util.CustomReports;
using NetworkAssessment.Util;
using NetworkAssessment.IL8N;

namespace NetworkAssessment.Reports.MicrosoftCloudAssessmentReports
{
    public class CompensatingControlWorksheet
    {

		public static byte[] GenerateAssessmentDocumentBytes(ReportTheme theme,
                                                                     IReportStyle reportStyle,
                                                                     Survey.Model.Survey data)
        {
            MemoryStream mem = new MemoryStream();


            // Set before generation so the shared writer numbers sections; the flag stays set on
            // the caller's survey object afterwards.
            data.ShowSectionNumbers = true;

            NetworkAssessment.Reports.Util.SurveyResults.GenerateSurveyResultsGDPRDocument(theme,
                                                                     reportStyle,
                                                                     mem,
                                                                     data,
                                                                     true, true);
            // ToArray copies the whole buffer whatever the stream position is, so no rewind is
            // needed.
            return mem.ToArray();
        }
    }
}
