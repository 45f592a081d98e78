using System.Collections.Generic;
using System.IO;
using System.Linq;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.NetworkAssessmentReports;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Util;
using Xunit;

namespace NetworkAssessment.Tests
{
    // J023.11: the client risk report is written from a SQLite scan database as a Word document: the issue found in
    // the scan (a password that never expires), the computer's OS, and the disk chart of the storage section.
    public class NetClientRiskReportTests
    {
        private const string Sql =
            "CREATE TABLE collectionDetails (property TEXT, value TEXT);" +
            "INSERT INTO collectionDetails VALUES ('culture','en-US'),('guid','g-1'),('protocol','12')," +
            "('runDateFormatted','2024-03-02 10:30:00');" +
            "CREATE TABLE domains (id INTEGER, name TEXT, maxPwdAge TEXT, shortName TEXT, isWorkgroup TEXT);" +
            "INSERT INTO domains VALUES (1,'corp.local','42.00:00:00','CORP','False');" +
            "CREATE TABLE computers (id INTEGER, name TEXT, domainId INTEGER, os TEXT, lastLogon TEXT);" +
            "INSERT INTO computers VALUES (1,'PC1',1,'Windows 10 Pro','2024-03-01 08:00:00');" +
            "CREATE TABLE disks (computerId INTEGER, drive TEXT, totalGB REAL, availGB REAL);" +
            "INSERT INTO disks VALUES (1,'C:',100,20);" +
            "CREATE TABLE users (id INTEGER, name TEXT, domainId INTEGER, access TEXT);" +
            "INSERT INTO users VALUES (1,'ann',1,'enabled');";

        [Fact]
        public void RiskReportIsWritten()
        {
            string db = TestDb.Create("risk.s3db", Sql);
            byte[] bytes;
            using (var data = new AssessmentData(db))
                bytes = NetworkClientRiskReport2.GenerateAssessmentDocumentBytes(DefaultTheme.Create(), data.reportStyle, data, false,
                    null, null, null, null, null, null, null, new string[0],
                    new Issue.ReportParameterCollection(new List<string>(), new List<string>()));

            Assert.True(bytes.Length > 0, ReportLogger.GetLogs());
            using (var doc = WordprocessingDocument.Open(new MemoryStream(bytes), false))
            {
                Body body = doc.MainDocumentPart.Document.Body;
                Assert.Contains("User password set to never expire", body.InnerText);
                Assert.Contains("Windows 10 Pro", body.InnerText);
                Paragraph storage = body.Elements<Paragraph>().Last(p => p.InnerText == "Asset Summary: Storage");
                Assert.NotEmpty(storage.ElementsAfter().TakeWhile(e => e.InnerText != "Server Aging").SelectMany(e => e.Descendants<Drawing>()));
            }
            Directory.Delete(Path.GetDirectoryName(db), true);
        }
    }
}
