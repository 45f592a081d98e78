using System.IO;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.NetworkAssessmentReports;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Util;
using Xunit;

namespace NetworkAssessment.Tests
{
    // J023.11: the dark-web infographic counts the scan's compromised accounts: one whose password was set before the
    // compromise (remaining), one set after it (resolved), in the infographic renderer and the newer one.
    public class NetDarkWebInfographicTests
    {
        [Fact]
        public void InfographicCountsTheCompromisedAccounts()
        {
            string db = TestDb.Create("dw.s3db",
                "CREATE TABLE collectionDetails (property TEXT, value TEXT);" +
                "INSERT INTO collectionDetails VALUES ('culture','en-US'),('guid','g-1'),('protocol','12'),('runDateFormatted','2024-03-02 10:30:00');" +
                "CREATE TABLE domains (id INTEGER, name TEXT, maxPwdAge TEXT, shortName TEXT, isWorkgroup TEXT);" +
                "INSERT INTO domains VALUES (1,'corp.local','42.00:00:00','CORP','False');" +
                "CREATE TABLE computers (id INTEGER, name TEXT, domainId INTEGER);" +
                "CREATE TABLE users (id INTEGER, name TEXT, domainId INTEGER, access TEXT, pwdLastSet TEXT, lastLogon TEXT);" +
                "INSERT INTO users VALUES (1,'ann',1,'enabled','2023-01-01 00:00:00','2024-03-01 00:00:00'),(2,'bob',1,'enabled','2024-02-20 00:00:00','2024-03-01 00:00:00');" +
                "CREATE TABLE darkwebid (id INTEGER, Email TEXT, EmailDomain TEXT, Password TEXT, CompromiseDate TEXT, Source TEXT, FromObject TEXT);" +
                "INSERT INTO darkwebid VALUES (1,'ann@corp.local','@corp.local','x','2024-02-01 00:00:00','paste','')," +
                "(2,'bob@corp.local','@corp.local','y','2024-02-01 00:00:00','paste','');");
            byte[] fud, rounded;
            using (var data = new AssessmentData(db))
            {
                ReportLogger.ClearLogs();
                fud = new DarkWebInfographicReport().GenerateAssessmentDocumentBytes(DefaultTheme.Create(), data.reportStyle, data, 1);
                var output = new MemoryStream();
                new DarkWebInfographicReport().GenerateAssessmentDocumentNew(DefaultTheme.Create(), data.reportStyle, data, output, 0);
                rounded = output.ToArray();
            }
            foreach (byte[] bytes in new[] { fud, rounded })
            {
                Assert.True(bytes.Length > 0, ReportLogger.GetLogs());
                string text = MspDocText.Docx(new MemoryStream(bytes));
                Assert.Matches(@"\|1\|+Remaining Compromised Accounts\|+1\|+Account Compromises Resolved\|", text);
                Assert.Matches(@"\|ann@corp.local\|+bob@corp.local\|", text);
            }
            Directory.Delete(Path.GetDirectoryName(db), true);
        }
    }
}
