using System.Collections.Generic;
using System.IO;
using NetworkAssessment.Openvas;
using NetworkAssessment.Openvas.OpenVas7;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.CyberattackRiskAssessmentReports;
using NetworkAssessment.Util;
using Xunit;

namespace NetworkAssessment.Tests
{
    // J023.24: the cyberattack risk assessment is written from a network scan and a security scan as a Word document
    // that finds the scanned computer's unsupported operating system.
    public class InsCyberattackRiskTests
    {
        [Fact]
        public void CyberattackRiskAssessmentIsWritten()
        {
            string db = TestDb.Create("car.s3db", CompScanDb.Sql + "ALTER TABLE computers ADD os TEXT;" +
                "ALTER TABLE computers ADD lastLogon TEXT; UPDATE computers SET os='Windows XP Professional', lastLogon='2024-03-01 08:00:00';");
            SecurityAssessment sa = CompScanDb.Security(db);
            byte[] bytes;
            using (var data = sa.ad)
            {
                ReportLogger.ClearLogs();
                bytes = new CyberattackRiskAssessment().GenerateAssessmentDocumentBytes(DefaultTheme.Create(), data.reportStyle, data, sa,
                    new string[0], OpenVasDirector.Construct(new List<OpenVas7Scan>()), new List<WifiScan>(),
                    new Issue.ReportParameterCollection(new List<string>(), new List<string>()));
            }
            Assert.True(bytes.Length > 0, ReportLogger.GetLogs());
            string text = MspDocText.Docx(new MemoryStream(bytes));
            Assert.Contains("Unsupported Operating Systems pose a threat", text);
            Assert.Contains("1 computer affected|\u00a0PC1", text);
            Directory.Delete(Path.GetDirectoryName(db), true);
        }
    }
}
