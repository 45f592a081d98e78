using System.Collections.Generic;
using System.IO;
using NetworkAssessment.Reports.BdrAssessmentReports;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.style;
using NetworkAssessment.Util;
using Xunit;

namespace NetworkAssessment.Tests
{
    // J023.27: the BDR needs analysis and the BDR deck are written from a network scan database, counting the active servers
    // and workstations of the scan.
    public class MspBdrTests
    {
        // A server and a workstation, both enabled and logged on the day before the scan, in one domain.
        internal const string Sql =
            "CREATE TABLE collectionDetails (property TEXT, value TEXT);" +
            "INSERT INTO collectionDetails VALUES ('culture','en-US'),('guid','g-1'),('protocol','12')," +
            "('runDateFormatted','2024-03-02 10:30:00');" +
            "CREATE TABLE domains (id INTEGER, name TEXT, maxPwdAge TEXT, shortName TEXT, isWorkgroup TEXT);" +
            "INSERT INTO domains VALUES (1,'corp.local','42.00:00:00','CORP','False');" +
            "CREATE TABLE computers (id INTEGER, name TEXT, domainId INTEGER, os TEXT, wmiWorks TEXT, access TEXT, ipAddresses TEXT, lastLogon TEXT);" +
            "INSERT INTO computers VALUES (1,'SRV1',1,'Windows Server 2019 Standard','True','enabled','10.0.0.5','2024-03-01 08:00:00')," +
            "(2,'PC7',1,'Windows 10 Pro','True','enabled','10.0.0.7','2024-03-01 08:00:00');";

        [Fact]
        public void BdrNeedsAnalysisIsWritten()
        {
            string db = TestDb.Create("ndf.s3db", Sql);
            byte[] bytes;
            using (var data = new AssessmentData(db))
            {
                ReportLogger.ClearLogs();
                bytes = BdrNeedsAnalysisReport2.GenerateAssessmentDocumentBytes(DefaultTheme.Create(), new DefaultIndependentSoftStyle(), data,
                    new List<NetworkAssessment.Survey.Model.Survey>(), true, false, new string[0],
                    new Issue.ReportParameterCollection(new List<string>(), new List<string>()));
            }
            Assert.True(bytes.Length > 0, ReportLogger.GetLogs());
            string text = MspDocText.Docx(new MemoryStream(bytes));
            Assert.Contains("BDR Needs Analysis", text);
            Assert.Contains("Server Summary", text);
            Assert.Matches(@"Total Computers\|(Total Computers\|)?2\|", text);
            Assert.Matches(@"\tServers\|(\tServers\|)?\t1\|\tWorkstations\|(\tWorkstations\|)?\t1\|", text);
            Directory.Delete(Path.GetDirectoryName(db), true);
        }

        [Fact]
        public void BdrDeckCountsTheActiveComputers()
        {
            string db = TestDb.Create("ndf.s3db", Sql);
            byte[] bytes;
            using (var data = new AssessmentData(db))
            {
                ReportLogger.ClearLogs();
                bytes = BdrPowerPoint.GenerateAssessmentDocumentBytes(DefaultTheme.Create(), new DefaultIndependentSoftStyle(), data,
                    new List<NetworkAssessment.Survey.Model.Survey>(), false, false, new Issue.ReportParameterCollection(new List<string>(), new List<string>()));
            }
            Assert.True(bytes.Length > 0, ReportLogger.GetLogs());
            Assert.Matches(@"\|Total Computers\|2\|\s*Servers\|\s*1\|\s*Workstations\|\s*1\|", MspDocText.Pptx(bytes));
            Directory.Delete(Path.GetDirectoryName(db), true);
        }
    }
}
