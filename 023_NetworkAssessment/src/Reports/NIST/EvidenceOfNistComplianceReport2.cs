/*
 * Builds the NIST compliance evidence report as a byte array: all inputs go to GenerateDocument,
 * which writes into an in-memory stream, and the stream's contents are then copied out.
 */
using NetworkAssessment;
using static NetworkAssessment.Issue;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.style;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace NetworkAssessment.Reports.NIST
{
    public partial class EvidenceOfNistComplianceReport2
    {
        public const string category = "Evidence of NIST Compliance";
        private const string pelmevanTextTheyllNeverEnter = "PELMEVANTextThey'llNeverEnter";
        


        /// <summary>
        /// Callers get the finished report as raw bytes without handling a stream or file
        /// themselves.
        /// </summary>
        public byte[] GenerateDocumentBytes(ReportTheme theme, IReportStyle reportStyle, List<Survey.Model.Survey> surveys, AssessmentData ad, SecurityAssessment sa, ReportParameterCollection reportParameterCollection, Openvas.OpenVasBuilder ovb)
        {
            var ms = new MemoryStream();
            GenerateDocument(theme, reportStyle, ms, surveys, ad, sa, reportParameterCollection, ovb);
            // ToArray copies the whole buffer whatever the stream's current position is, so the
            // stream does not need rewinding after GenerateDocument writes.
            return ms.ToArray();
        }
      


    }
}
