using System.Collections.Generic;
using System.IO;
using DocumentFormat.OpenXml.Packaging;
using NetworkAssessment.Openvas;
using NetworkAssessment.Openvas.OpenVas7;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.NIST;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Util;
using Xunit;

namespace NetworkAssessment.Tests
{
    // J023.18: the NIST CSF risk analysis is written from a network scan database and opens as a document.
    public class CompNistTests
    {
        [Fact]
        public void NistRiskAnalysisIsWritten()
        {
            string db = TestDb.Create("nist.s3db", CompScanDb.Sql);
            byte[] bytes;
            using (var data = new AssessmentData(db))
            {
                ReportLogger.ClearLogs();
                bytes = new NISTRiskAnalysis2().GenerateAssessmentDocumentBytes(DefaultTheme.Create(), data.reportStyle, data, null,
                    null, null, null, null, new List<WifiScan>(), null, OpenVasDirector.Construct(new List<OpenVas7Scan>()), null,
                    new List<OpenVas7Scan>(), null, new List<Survey.Model.Survey>(), null, null, new OpenVas7Scan[0], new string[0],
                    new Issue.ReportParameterCollection(new List<string>(), new List<string>()));
            }
            Assert.True(bytes.Length > 0, ReportLogger.GetLogs());
            using (var doc = WordprocessingDocument.Open(new MemoryStream(bytes), false))
            {
                string text = doc.MainDocumentPart.Document.Body.InnerText;
                Assert.Contains("Network Risk Score", text);
                Assert.Contains("Inactive Enabled Computers", text);
            }
            Directory.Delete(Path.GetDirectoryName(db), true);
        }
    }

    // A small network scan database: one domain, one computer, one user.
    internal static class CompScanDb
    {
        public const string Sql =
            "CREATE TABLE collectionDetails (property TEXT, value TEXT);" +
            "INSERT INTO collectionDetails VALUES ('culture','en-US'),('guid','g-1'),('protocol','12')," +
            "('runDateFormatted','2024-03-02 10:30:00');" +
            "CREATE TABLE domains (id INTEGER, name TEXT, maxPwdAge TEXT, shortName TEXT, isWorkgroup TEXT);" +
            "INSERT INTO domains VALUES (1,'corp.local','42.00:00:00','CORP','False');" +
            "CREATE TABLE computers (id INTEGER, name TEXT, domainId INTEGER);" +
            "INSERT INTO computers VALUES (1,'PC1',1);" +
            "CREATE TABLE users (id INTEGER, name TEXT, domainId INTEGER, access TEXT);" +
            "INSERT INTO users VALUES (1,'ann',1,'enabled');";

        // A security scan of PC1 over the scan database, as the security data set reports read it.
        public static SecurityAssessment Security(string db)
        {
            string pc1 = "<Root><SecurityDetective><culture>en-US</culture><Run_date>3/1/2024 9:00:00 AM</Run_date>" +
                "<ran-as><machine>PC1</machine></ran-as></SecurityDetective></Root>";
            SecurityAssessment sa = SecurityAssessmentParser.ParseSdfContents(new List<byte[]> { System.Text.Encoding.UTF8.GetBytes(pc1) });
            sa.ad = new AssessmentData(db);
            return sa;
        }
    }
}
