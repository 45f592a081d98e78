using System;
using System.Collections.Generic;
using System.IO;
using NetworkAssessment.Reports.ClientProgressReports;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.style;
using NetworkAssessment.Util.ClientProgressReports;
using Xunit;

namespace NetworkAssessment.Tests
{
    // J023.28: the client progress report compares two network scans, graded as report cards, and is written as a
    // Word document naming the computer added since the previous scan.
    public class OldClientProgressTests
    {
        internal const string Sql = CompScanDb.Sql +
            "CREATE TABLE disks (computerId INTEGER); CREATE TABLE dnsArecords (ip TEXT); CREATE TABLE mbsas (ip TEXT);" +
            "CREATE TABLE printers (computerId INTEGER); CREATE TABLE shares (computerId INTEGER); CREATE TABLE apps (computerId INTEGER);" +
            "ALTER TABLE computers ADD ipAddresses TEXT; ALTER TABLE computers ADD wmiWorks TEXT; UPDATE computers SET ipAddresses='10.0.0.1', wmiWorks='True';";

        [Fact]
        public void ProgressReportIsWritten()
        {
            string before = TestDb.Create("before.s3db", Sql.Replace("2024-03-02", "2024-01-02"));
            string now = TestDb.Create("now.s3db", Sql + "INSERT INTO computers VALUES (2,'PC2',1,'10.0.0.2','True');");
            var ms = new MemoryStream();
            var log = new StringWriter();
            TextWriter console = Console.Out;
            var assessments = new List<ClientProgressAssessment>();
            foreach (SecurityAssessment sa in new[] { CompScanDb.Security(before), CompScanDb.Security(now) })
            {
                var a = new ClientProgressAssessment(sa.ad, sa, null, null) { AssessmentDateCreated = sa.ad.runDate };
                a.DomainComputersList = a.GetReportCardGradesForAllComputersDomainComputersList(new string[0]);
                assessments.Add(a);
            }
            // The coverage area charts draw with System.Windows.Forms.DataVisualization, which Mono lacks: the template
            // leaves those three sections out, as a user may.
            var template = new ClientProgressReportTemplate { ClientProgressReportSections = new List<ClientProgressReportSection>() };
            foreach (string id in new[] { "Anti-virus & Anti-spyware Coverage", "Backup Coverage", "Security Patch & Service Pack Coverage" })
                template.ClientProgressReportSections.Add(new ClientProgressReportSection { SectionId = id, SectionInclude = false });
            Console.SetOut(log);
            try
            {
                ClientProgressReport2.GenerateAssessmentDocument(DefaultTheme.Create(), new DefaultIndependentSoftStyle(), assessments,
                    new string[0], new Issue.ReportParameterCollection(new List<string>(), new List<string>()), null, ms, template);
            }
            finally { Console.SetOut(console); }
            Assert.True(ms.Length > 0, log.ToString());
            string text = MspDocText.Docx(ms);
            Assert.Contains("Client Progress Report", text);
            Assert.Contains("1 computers were added since the last assessment.", text);
            Assert.Contains(@"CORP\PC2", text);
            Assert.Contains(@"CORP\PC1(10.0.0.1)", text);
            assessments.ForEach(a => a.CurrentNetworkScanData.Dispose());
            Directory.Delete(Path.GetDirectoryName(before), true);
            Directory.Delete(Path.GetDirectoryName(now), true);
        }
    }
}
