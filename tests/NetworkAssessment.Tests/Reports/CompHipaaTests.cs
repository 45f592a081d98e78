using System.Collections.Generic;
using System.IO;
using DocumentFormat.OpenXml.Packaging;
using NetworkAssessment.Openvas;
using NetworkAssessment.Openvas.OpenVas7;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.HIPAAComplianceReports;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Util;
using Xunit;

namespace NetworkAssessment.Tests
{
    // J023.15: the HIPAA risk analysis is written from network and security scans and opens as a document.
    public class CompHipaaTests
    {
        [Fact]
        public void HipaaRiskAnalysisIsWritten()
        {
            string db = TestDb.Create("hipaa.s3db", CompScanDb.Sql);
            SecurityAssessment sa = CompScanDb.Security(db);
            var output = new MemoryStream();
            using (var data = sa.ad)
            {
                ReportLogger.ClearLogs();
                HIPAARiskAnalysis2.GenerateAssessmentDocument(DefaultTheme.Create(), data.reportStyle, output, data, null, sa, null,
                    new List<WifiScan>(), null, new List<Survey.Model.Survey>(), null, null, null,
                    OpenVasDirector.Construct(new List<OpenVas7Scan>()), null, new string[0]);
            }
            Assert.True(output.Length > 0, ReportLogger.GetLogs());
            output.Position = 0;
            using (var doc = WordprocessingDocument.Open(output, false))
            {
                string text = doc.MainDocumentPart.Document.Body.InnerText;
                Assert.Contains("Risk Score", text);
                Assert.Contains("Inconsistent password policy", text);
            }
            Directory.Delete(Path.GetDirectoryName(db), true);
        }
    }
}
