using System.Collections.Generic;
using System.IO;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.MicrosoftCloudAssessmentReports;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.style;
using NetworkAssessment.Util;
using Xunit;

namespace NetworkAssessment.Tests
{
    // J023.21: the Microsoft cloud risk report is written from a cloud scan database; a secure score control at zero
    // is raised as an issue under its profile's title.
    public class MspMicrosoftCloudTests
    {
        [Fact]
        public void CloudRiskReportIsWritten()
        {
            string db = TestDb.Create("cloud.s3db",
                "CREATE TABLE CollectionDetails (id INTEGER, Name TEXT, Data TEXT);" +
                "INSERT INTO CollectionDetails VALUES (1,'culture','en-US'),(2,'guid','g-9'),(3,'rundateFormattedUtc','2024-03-02 10:30:00');" +
                "CREATE TABLE controlscores (parentid INTEGER, controlname TEXT, description TEXT, Score REAL);" +
                "INSERT INTO controlscores VALUES (1,'OldControl','old',0),(2,'mip_search_auditlog','Audit log search is off',0),(2,'BlockLegacyAuth','',10);" +
                "CREATE TABLE SecureScoreControlProfile (id TEXT, title TEXT, remediation TEXT);" +
                "INSERT INTO SecureScoreControlProfile VALUES ('mip_search_auditlog','Turn on audit log search','Enable auditing in the compliance portal.');");
            byte[] bytes;
            using (var data = new CloudData(db))
            {
                ReportLogger.ClearLogs();
                bytes = RiskReport2.GenerateAssessmentDocumentBytes(new Issue.ReportParameterCollection(new List<string>(), new List<string>()),
                    DefaultTheme.Create(), new DefaultIndependentSoftStyle(), data, new List<NetworkAssessment.Survey.Model.Survey>());
            }
            Assert.True(bytes.Length > 0, ReportLogger.GetLogs());
            string text = MspDocText.Docx(new MemoryStream(bytes));
            Assert.Contains("Issues Summary", text);
            Assert.Contains("Turn on audit log search", text);
            Assert.DoesNotContain("Old Control", text);
            Directory.Delete(Path.GetDirectoryName(db), true);
        }
    }
}
