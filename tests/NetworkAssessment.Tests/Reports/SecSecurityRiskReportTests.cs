using System.Collections.Generic;
using System.IO;
using System.Text;
using DocumentFormat.OpenXml.Packaging;
using NetworkAssessment.Openvas;
using NetworkAssessment.Openvas.OpenVas7;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.SecurityAssessmentReports;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.style;
using NetworkAssessment.Util;
using Xunit;

namespace NetworkAssessment.Tests
{
    // J023.12: the security risk report is written from a parsed .sdf with its scan database and opens as a document
    // whose issues summary holds the leaked system port of the scan.
    public class SecSecurityRiskReportTests
    {
        [Fact]
        public void SecurityRiskReportIsWritten()
        {
            string pc1 = "<Root><SecurityDetective><culture>en-US</culture><Run_date>3/1/2024 9:00:00 AM</Run_date>" +
                "<ran-as><machine>PC1</machine></ran-as>" +
                "<outboundPorts><tcpPortsConnected>445</tcpPortsConnected><tcpPortsNotConnected>25</tcpPortsNotConnected></outboundPorts>" +
                "</SecurityDetective></Root>";
            SecurityAssessment sdf = SecurityAssessmentParser.ParseSdfContents(new List<byte[]> { Encoding.UTF8.GetBytes(pc1) });
            string db = TestDb.Create("sdf.s3db",
                "CREATE TABLE collectionDetails (property TEXT, value TEXT);" +
                "INSERT INTO collectionDetails VALUES ('culture','en-US'),('guid','g-1'),('protocol','12')," +
                "('runDateFormatted','2024-03-02 10:30:00');" +
                "CREATE TABLE domains (id INTEGER, name TEXT, maxPwdAge TEXT, shortName TEXT, isWorkgroup TEXT);" +
                "INSERT INTO domains VALUES (1,'corp.local','42.00:00:00','CORP','False');" +
                "CREATE TABLE computers (id INTEGER, name TEXT, domainId INTEGER);" +
                "INSERT INTO computers VALUES (1,'PC1',1);" +
                "CREATE TABLE users (id INTEGER, name TEXT, domainId INTEGER, access TEXT);" +
                "INSERT INTO users VALUES (1,'ann',1,'enabled');");
            byte[] bytes;
            using (sdf.ad = new AssessmentData(db))
            {
                ReportLogger.ClearLogs();
                bytes = SecurityClientRiskReport2.GenerateAssessmentDocumentBytes(DefaultTheme.Create(),
                    new DefaultIndependentSoftStyle(), sdf, new Issue.ReportParameterCollection(new List<string>(), new List<string>()),
                    false, new OpenVas7Builder(), new List<OpenVas7Scan>(), null, new List<WifiScan>(), null, null,
                    null, null, null, null, null, new OpenVas7Scan[0]);
            }
            Assert.True(bytes.Length > 0, ReportLogger.GetLogs());
            using (var doc = WordprocessingDocument.Open(new MemoryStream(bytes), false))
            {
                string text = doc.MainDocumentPart.Document.Body.InnerText;
                Assert.Contains("Risk Score", text);
                Assert.Contains("Unrestricted Outbound System Traffic", text);
            }
            Directory.Delete(Path.GetDirectoryName(db), true);
        }
    }
}
