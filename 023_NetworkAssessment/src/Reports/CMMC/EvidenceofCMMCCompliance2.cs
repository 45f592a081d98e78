/*
 * Renders the CMMC compliance evidence report in memory and returns its bytes, by handing every
 * input and a fresh MemoryStream to GenerateDocument.
 */
using ITGlueUtil;
using Ionic.Zip;
using Ionic.Zlib;
using MindFusion.Diagramming;
using MindFusion.Diagramming.Layout;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NetworkAssessment.Openvas;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey.Model;
using NLog;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace NetworkAssessment.Reports.CMMC
{
    public partial class EvidenceOfCMMCCompliance2
    {

        public const string category = "Evidence of CMMC Compliance";

        private const string pelmevanTextTheyllNeverEnter = "PELMEVANTextThey'llNeverEnter";
        public byte[] GenerateDocumentBytes(ReportTheme theme, style.IReportStyle reportStyle, List<Survey.Model.Survey> surveys, AssessmentData ad, SecurityAssessment sa, List<WifiScan> wifiscans, OpenVasBuilder ovb, string[] savedServices)
        {

            MemoryStream ms = new MemoryStream();
            // The document must be fully written here before the buffer is read below.
            this.GenerateDocument(theme, reportStyle, ms, surveys, ad, sa,wifiscans, ovb, savedServices);

            // ToArray copies the entire buffer regardless of the stream's current Position, so no
            // rewind is needed after writing.
            return ms.ToArray();

        }


    }
}
