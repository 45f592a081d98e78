/*
 * Renders the CUI System Security Plan into memory and returns it as bytes, with the partial
 * class's GenerateDocument writing into a MemoryStream that is then copied out.
 */
using System.IO;
using System.Collections.Generic;
using NetworkAssessment.Survey.Model;
using System.Linq;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.style;


namespace NetworkAssessment.Reports.CMMC
{
    public partial class CMMCCUISystemSecurityPlan
    {
        public const string category = "CUI System Security Plan";
        public const string TOPICIDTBD = "TOPICIDTBD";
        public byte[] GenerateDocumentBytes(ReportTheme theme, IReportStyle reportStyle, List<Survey.Model.Survey> surveys, SQLite.Data.AssessmentData ad, SecurityAssessment sa, List<WifiScan> wifiscans, Openvas.OpenVasBuilder ovb, string[] savedServices)
        {
            MemoryStream ms = new MemoryStream();
            GenerateDocument(theme, reportStyle, ms, surveys, ad, sa, wifiscans, ovb, savedServices);
            // ToArray copies the stream's whole contents whatever its current Position, so the
            // bytes are complete even if GenerateDocument leaves the stream positioned at its end.
            return ms.ToArray();
        }
    }
}
