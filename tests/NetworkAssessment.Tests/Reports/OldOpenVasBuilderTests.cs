using System.Collections.Generic;
using System.IO;
using NetworkAssessment.Openvas;
using NetworkAssessment.Openvas.OpenVas7;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.SQLite.Reports;
using NetworkAssessment.Util;
using Xunit;

namespace NetworkAssessment.Tests
{
    // J023.7, J023.31: a parsed OpenVAS 7 scan, handed to the reports through the director's builder, is written by the
    // full-detail workbook as its vulnerability summary and details sheets, beside the scan's per-domain computer sheet.
    public class OldOpenVasBuilderTests
    {
        [Fact]
        public void ScanIsWrittenThroughTheBuilder()
        {
            byte[] zip = ScanZip.Make(("detailedresults.csv", "IP,Hostname,Port,Port Protocol,CVSS,Severity,NVT Name,Summary,Specific Result,NVT OID,CVEs,QOD\n" +
                "10.0.0.7,web1,443,tcp,7.5,High,SSL weak ciphers,Weak ciphers,,1.3.6.1.4.1.25623.1.0.1,CVE-2016-2183,80\n" +
                "10.0.0.7,web1,22,tcp,0,Log,SSH banner,Banner,,1.3.6.1.4.1.25623.1.0.2,,80\n"));
            var scans = new List<OpenVas7Scan>();
            OpenVas7Parser.Parse(scans, zip, new List<OpenVas7Exclude>(), new List<string>(), new List<string> { "Log" });
            OpenVasBuilder builder = OpenVasDirector.Construct(scans);

            string db = TestDb.Create("ov.s3db", CompScanDb.Sql);
            var output = new MemoryStream();
            using (var data = new AssessmentData(db))
                FullDetailExcelReport.GenerateAssessmentDocument(data, builder, output, data.reportStyle, new string[0], FullDetailExcelReport.NAMReportInt);

            Assert.True(output.Length > 0, ReportLogger.GetLogs());
            string text = MspDocText.Xlsx(output.ToArray());
            // The summary row lists the port with the finding first, then the other open ports, each once.
            Assert.Contains("Computers-corp|", text);
            Assert.Contains("|PC1|", text);
            Assert.Contains("Vulnerability Summary|", text);
            Assert.Contains("|10.0.0.7 (web1)|High|1|0|0|443/tcp (https), 22/tcp|", text);
            Assert.Contains("|Security Issues and Fixes: 10.0.0.7|", text);
            Assert.Contains("|High|443|Weak ciphers|", text);
            Directory.Delete(Path.GetDirectoryName(db), true);
        }
    }
}
