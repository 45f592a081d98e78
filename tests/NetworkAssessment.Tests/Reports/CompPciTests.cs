using System.Collections.Generic;
using System.IO;
using DocumentFormat.OpenXml.Packaging;
using NetworkAssessment.Openvas.OpenVas7;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.PCIComplianceReports;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey.Builders.PCI;
using NetworkAssessment.Util;
using Xunit;

namespace NetworkAssessment.Tests
{
    // J023.16: the PCI risk analysis is written from network and security scans with the PCI worksheets and lists the
    // issue an unanswered worksheet question raises.
    public class CompPciTests
    {
        [Fact]
        public void PciRiskAnalysisIsWritten()
        {
            string db = TestDb.Create("pci.s3db", CompScanDb.Sql);
            SecurityAssessment sa = CompScanDb.Security(db);
            var output = new MemoryStream();
            using (var data = sa.ad)
            {
                // The PCI worksheets as their builders make them; "no PANs sent by messaging" is left unticked.
                var surveys = new List<Survey.Model.Survey>();
                surveys.Add(PreScanBuilder.Generate(surveys, data));
                surveys.Add(PostScanBuilder.Generate(surveys, data, new List<WifiScan>()));
                surveys.Add(UserIdWorksheetBuilder.Generate(surveys, data));
                surveys.Add(CardholderDataEnvironmentNecessaryWorksheetBuilder.Generate(surveys, data, new List<OpenVas7Scan>()));
                surveys.Add(ExternalPortSecurityWorksheetBuilder.Generate(surveys, new OpenVas7Scan[0]));
                surveys.Add(VerificationQuestionnaireBuilder.Generate(surveys, data, false, new string[0]));
                surveys.Add(CompensatingControlsWorksheetBuilder.Generate(surveys, data, sa, new List<OpenVas7Scan>(), new List<OpenVas7Scan>(),
                    new List<WifiScan>(), new string[0]));
                ReportLogger.ClearLogs();
                PCIRiskAnalysis2.GenerateAssessmentDocument(DefaultTheme.Create(), data.reportStyle, output, data, sa,
                    surveys, new List<WifiScan>(), new List<OpenVas7Scan>(), null, null, new string[0],
                    new List<OpenVas7Scan>());
            }
            Assert.True(output.Length > 0, ReportLogger.GetLogs());
            output.Position = 0;
            using (var doc = WordprocessingDocument.Open(output, false))
            {
                string text = doc.MainDocumentPart.Document.Body.InnerText;
                Assert.Contains("Risk Score", text);
                Assert.Contains("Employee training required", text);
            }
            Directory.Delete(Path.GetDirectoryName(db), true);
        }
    }
}
