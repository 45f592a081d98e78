using System.Collections.Generic;
using System.IO;
using NetworkAssessment.Reports.Consolidated;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.style;
using NetworkAssessment.Util;
using Xunit;

namespace NetworkAssessment.Tests
{
    // J023.25: the consolidated risk report is written from a network scan database alone, with its risk score
    // section and the network issues the scan raises (a domain computer that never checked in).
    public class MspConsolidatedTests
    {
        [Fact]
        public void ConsolidatedRiskReportIsWritten()
        {
            string db = TestDb.Create("ndf.s3db",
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
            using (var data = new AssessmentData(db))
            {
                ReportLogger.ClearLogs();
                bytes = ConsolidatedRiskReport2.GenerateAssessmentDocumentBytes(DefaultTheme.Create(), new DefaultIndependentSoftStyle(), data, null,
                    null, null, null, null, null, null, new List<WifiScan>(), null, null, null, null, null, new List<NetworkAssessment.Survey.Model.Survey>(), null,
                    null, new NetworkAssessment.Openvas.OpenVas7.OpenVas7Scan[0], new string[0], new Issue.ReportParameterCollection(new List<string>(), new List<string>()));
            }
            Assert.True(bytes.Length > 0, ReportLogger.GetLogs());
            string text = MspDocText.Docx(new MemoryStream(bytes));
            Assert.Contains("Consolidated Risk Score", text);
            Assert.Contains("Network Risk Score", text);
            Assert.Contains("Inactive Enabled Computers (15pts each)", text);
            Directory.Delete(Path.GetDirectoryName(db), true);
        }
    }
}
