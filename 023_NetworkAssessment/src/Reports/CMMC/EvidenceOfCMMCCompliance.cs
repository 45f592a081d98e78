/*
 * Produces the "Evidence of CMMC Compliance" report as a byte array by having GenerateDocument
 * write it into an in-memory stream and then copying the stream's contents out.
 */
using Autofac;
using Independentsoft.Office;
using Independentsoft.Office.Odf;
using Independentsoft.Office.Word;
using Ionic.Zip;
using NetworkAssessment.Openvas;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Security;
using NetworkAssessment.style;
using NetworkAssessment.Survey.Model;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.IO;
using System.IO.Packaging;
using System.Linq;
using System.Xml;
using System.Xml.Xsl;
using System.Web;
using NetworkAssessment.SQLite.Data;
using Formatting = Newtonsoft.Json.Formatting;
using MindFusion.Charting;
using System.Windows.Forms;

namespace NetworkAssessment.Reports.CMMC
{
    public partial class EvidenceOfCMMCCompliance
    {
        public const string category = "Evidence of CMMC Compliance";
        const string pelmevanTextTheyllNeverEnter = "PELMEVANTextThey'llNeverEnter";

        /// <summary>
        /// Hands every input to GenerateDocument unchanged and adds only the buffering into a
        /// MemoryStream.
        /// </summary>
        public byte[] GenerateDocumentBytes(ReportTheme theme, style.IReportStyle reportStyle, List<global::NetworkAssessment.Survey.Model.Survey> surveys, AssessmentData ad, SecurityAssessment sa, List<WifiScan> wifiscans, OpenVasBuilder ovb, string[] savedServices)
        {
            var stream = new MemoryStream();
            GenerateDocument(theme, reportStyle, stream, surveys, ad, sa, wifiscans, ovb, savedServices);
            // ToArray copies all written bytes whatever the stream position, and it still works if
            // GenerateDocument closed the stream, so no rewind is needed.
            return stream.ToArray();
        }
    }

}
