using System.Collections.Generic;
using System.IO;
using System.Linq;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.MicrosoftCloudAssessmentReports;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.style;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Util;
using Xunit;

namespace NetworkAssessment.Tests
{
    // J023.21: the Microsoft cloud risk report is written from a cloud scan database; a secure score control at zero
    // is raised as an issue under its profile's title; the tenant's compensating-control worksheet, built from the same
    // scan and answered, mitigates it in the report. The practice report counts the tenant's cloud-only groups (those
    // with a blank on-premises domain) apart from the synced ones.
    public class MspMicrosoftCloudTests
    {
        private const string Sql =
            "CREATE TABLE CollectionDetails (id INTEGER, Name TEXT, Data TEXT);" +
            "INSERT INTO CollectionDetails VALUES (1,'culture','en-US'),(2,'guid','g-9'),(3,'rundateFormattedUtc','2024-03-02 10:30:00');" +
            "CREATE TABLE controlscores (parentid INTEGER, controlname TEXT, description TEXT, Score REAL);" +
            "INSERT INTO controlscores VALUES (1,'OldControl','old',0),(2,'mip_search_auditlog','Audit log search is off',0),(2,'BlockLegacyAuth','',10);" +
            "CREATE TABLE SecureScoreControlProfile (id TEXT, title TEXT, remediation TEXT);" +
            "INSERT INTO SecureScoreControlProfile VALUES ('mip_search_auditlog','Turn on audit log search','Enable auditing in the compliance portal.');";

        [Fact]
        public void CloudRiskReportIsWritten()
        {
            string db = TestDb.Create("cloud.s3db", Sql);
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
    
        [Fact]
        public void CompensatingControlWorksheetMitigatesTheIssue()
        {
            string db = TestDb.Create("cloud.s3db", Sql);
            byte[] bytes;
            using (var data = new CloudData(db))
            {
                NetworkAssessment.Survey.Model.Survey worksheet = new Survey.Builders.MicrosoftCloud.CompensatingControlWorksheetBuilder()
                    .Generate(data, new List<NetworkAssessment.Survey.Model.Survey>());
                Topic topic = worksheet.Categories.SelectMany(c => c.Topics).Single(t => t.Id == "MicrosoftCloudIssueType.mip_search_auditlog");
                Choice mitigated = topic.Choices.Single(c => c.Label == "Mitigated through Compensating Control");
                topic.Response = mitigated.Label;
                mitigated.FollowUpTopics[0].Response = "Audit logs kept by the SIEM";
                ReportLogger.ClearLogs();
                bytes = RiskReport2.GenerateAssessmentDocumentBytes(new Issue.ReportParameterCollection(new List<string>(), new List<string>()),
                    DefaultTheme.Create(), new DefaultIndependentSoftStyle(), data, new List<NetworkAssessment.Survey.Model.Survey> { worksheet });
            }
            Assert.True(bytes.Length > 0, ReportLogger.GetLogs());
            string text = MspDocText.Docx(new MemoryStream(bytes));
            Assert.Contains("|Current Score:  90pts x0 = 0: 0%|", text);
            Assert.Contains("|Exception Explanation:  See MS Cloud Compensating Control Worksheet", text);
            Directory.Delete(Path.GetDirectoryName(db), true);
        }

        [Fact]
        public void PracticeReportCountsCloudOnlyAndSyncedGroups()
        {
            string db = TestDb.Create("cloud.s3db", Sql + "CREATE TABLE _group (id TEXT, DisplayName TEXT, OnPremisesDomainName TEXT);" +
                "INSERT INTO _group VALUES ('g1','Sales',' '),('g2','Support',' '),('g3','Staff','corp.example.com');");
            byte[] bytes;
            using (var data = new CloudData(db))
                bytes = MicrosoftCloudPracticeReportB.GenerateAssessmentDocumentBytes(DefaultTheme.Create(), new DefaultIndependentSoftStyle(), data,
                    new List<NetworkAssessment.Survey.Model.Survey>());
            string text = MspDocText.Docx(new MemoryStream(bytes));
            Assert.Contains("|Azure AD Groups - Cloud Only: 2|", text);
            Assert.Contains("|Azure AD Groups - On Premise Synced: 1|", text);
            Directory.Delete(Path.GetDirectoryName(db), true);
        }
    }
}
