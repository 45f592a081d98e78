/*
 * Produces the bytes of a survey results workbook: section numbering is switched on for the
 * survey, SurveyResults writes the inform tables into an in-memory stream, and that stream's
 * contents are returned.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.TableContents;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.style;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Util;
using System.Data.SqlClient;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Security.Principal;
using System.Windows.Forms;

namespace NetworkAssessment.Reports.NIST
{
    public class NISTUserAccessReviewWorksheet
    {
        public static byte[] GenerateAssessmentDocumentBytes(IReportStyle reportStyle, Survey.Model.Survey data)
        {
            MemoryStream ms = new MemoryStream();
            // Set before the write so the tables carry section numbers; the flag stays set on the
            // caller's survey after the call.
            data.ShowSectionNumbers = true;
            Reports.Util.SurveyResults.GenerateSurveyResultsExcelInformTables(reportStyle, ms, data, true);
            return ms.ToArray();
        }
    }


}
