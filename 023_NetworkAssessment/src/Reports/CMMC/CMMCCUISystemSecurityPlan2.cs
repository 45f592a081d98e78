/*
 * Produces the report as a byte array by running GenerateDocument into an in-memory stream,
 * passing all the theme, style and assessment inputs straight through.
 */
using NetworkAssessment.SQLite.Data;
using Independentsoft.Office.Drawing;
using Independentsoft.Office.Word;
using System.Collections.Generic;
using NetworkAssessment.Reports.Customization;
using Paragraph = Independentsoft.Office.Word.Paragraph;
using System.Linq;
using static NetworkAssessment.Utility;
using NetworkAssessment.style;
using NLog;
using System.Windows.Forms;

namespace NetworkAssessment.Reports.CMMC
{
    public partial class CMMCCUISystemSecurityPlan2
    {
        public const string category = "CUI System Security Plan";
        public const string TOPICIDTBD = "TOPICIDTBD";

        public byte[] GenerateDocumentBytes(ReportTheme theme, IReportStyle reportStyle, List<NetworkAssessment.Survey.Model.Survey> surveys, AssessmentData ad, SecurityAssessment sa, List<WifiScan> wifiscans, Openvas.OpenVasBuilder ovb, string[] savedServices)
        {
            using (System.IO.Stream stream = new System.IO.MemoryStream())
            {
                GenerateDocument(theme, reportStyle, stream, surveys, ad, sa, wifiscans, ovb, savedServices);

                // ToArray copies the whole buffer whatever the stream's position, so no rewind is
                // needed after writing. The cast is required because the variable is typed as
                // Stream.
                return ((System.IO.MemoryStream)stream).ToArray();
            }
        }
    }
}
