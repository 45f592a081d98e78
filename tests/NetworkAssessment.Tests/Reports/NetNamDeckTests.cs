using System.Collections.Generic;
using System.IO;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.NetworkAssessmentReports;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Util;
using Xunit;

namespace NetworkAssessment.Tests
{
    // J023.11: the NAM deck's environment slide counts what the scan holds: two domain computers, one logged on within
    // 30 days, and no domain controller, OU or group (empty tables, as 026's schema writes them when none is collected).
    public class NetNamDeckTests
    {
        [Fact]
        public void EnvironmentSlideCountsTheScan()
        {
            string db = TestDb.Create("nam.s3db",
                "CREATE TABLE collectionDetails (property TEXT, value TEXT);" +
                "INSERT INTO collectionDetails VALUES ('culture','en-US'),('guid','g-1'),('protocol','12')," +
                "('runDateFormatted','2024-03-02 10:30:00');" +
                "CREATE TABLE domains (id INTEGER, name TEXT, maxPwdAge TEXT, shortName TEXT, isWorkgroup TEXT);" +
                "INSERT INTO domains VALUES (1,'corp.local','42.00:00:00','CORP','False');" +
                "CREATE TABLE computers (id INTEGER, name TEXT, domainId INTEGER, os TEXT, lastLogon TEXT, lastLogonTimestamp TEXT);" +
                "INSERT INTO computers VALUES (1,'PC1',1,'Windows 10 Pro','2024-03-01 08:00:00','')," +
                "(2,'SRV9',1,'Windows Server 2019 Standard','2023-11-01 08:00:00','');" +
                "CREATE TABLE domainControllers (id INTEGER);CREATE TABLE ous (id INTEGER, domainId INTEGER, isOU TEXT);" +
                "CREATE TABLE users (id INTEGER, domainId INTEGER, name TEXT, access TEXT, lastLogon TEXT, lastLogonTimestamp TEXT);" +
                "CREATE TABLE groups (id INTEGER, domainId INTEGER, members TEXT);CREATE TABLE localaccounts (id INTEGER, computerId INTEGER, name TEXT, Disabled TEXT, lastLogon TEXT);" +
                "CREATE TABLE mxRecords (id INTEGER);CREATE TABLE exchangeServers (id INTEGER);CREATE TABLE mbsas (id INTEGER, computerId INTEGER, passwordOutput TEXT);");
            byte[] bytes;
            using (var data = new AssessmentData(db))
            {
                data.reportStyle.TimeZone = "UTC";
                ReportLogger.ClearLogs();
                bytes = new NAMPowerPoint().GenerateAssessmentDocumentBytes(DefaultTheme.Create(), data.reportStyle, data, null, null, null, null, null,
                    new string[0], new Issue.ReportParameterCollection(new List<string>(), new List<string>()));
            }
            Assert.True(bytes.Length > 0, ReportLogger.GetLogs());
            string text = MspDocText.Pptx(bytes);
            Assert.Contains("|Domain Controllers|0|Number of Organizational Units|0|", text);
            Assert.Contains("|Groups with Users|0|# Total Groups|0|", text);
            Assert.Contains("|Total Computers|2|Last Login within 30 days|1|Last Login older than 30 days|1|", text);
            Directory.Delete(Path.GetDirectoryName(db), true);
        }
    }
}
