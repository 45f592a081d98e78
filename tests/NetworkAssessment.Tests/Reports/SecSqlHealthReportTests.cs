using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Text;
using DocumentFormat.OpenXml.Packaging;
using NetworkAssessment.MsSqlServer.Data;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.SQLServerAssessmentReports;
using NetworkAssessment.style;
using NetworkAssessment.Util;
using Xunit;

namespace NetworkAssessment.Tests
{
    // J023.14: the SQL Server health report is written from a parsed .ddf and opens as a document that lists the
    // server's backup compression left off.
    public class SecSqlHealthReportTests
    {
        [Fact]
        public void SqlServerHealthReportIsWritten()
        {
            var server = new SqlServer { Server = "SQL01", Instance = "MSSQLSERVER", Version = "15.0.2000.5",
                Databases = new List<Database> { new Database { Name = "Sales" } } };
            byte[] results;
            using (var ms = new MemoryStream())
            {
                new DataContractSerializer(typeof(SqlServer)).WriteObject(ms, server);
                results = ms.ToArray();
            }
            SqlServerAssessment ddf = SqlServerAssessmentParser.ParseDdf(ScanZip.Make(
                ("ddf/ddf.dat", Encoding.UTF8.GetBytes("<Root><runDate>3/2/2024 10:30:00 AM</runDate><guid>g-9</guid>" +
                    "<sqlVersion>2019</sqlVersion><culture>en-US</culture></Root>")),
                ("ddf/results.dat", EncryptionUtil.Encrypt(results))));

            ReportLogger.ClearLogs();
            byte[] bytes = new SqlServerHealthReport2().GenerateAssessmentDocumentBytes(
                new Issue.ReportParameterCollection(new List<string>(), new List<string>()), DefaultTheme.Create(),
                new DefaultIndependentSoftStyle(), ddf.Data, null);

            Assert.True(bytes.Length > 0, ReportLogger.GetLogs());
            using (var doc = WordprocessingDocument.Open(new MemoryStream(bytes), false))
            {
                string text = doc.MainDocumentPart.Document.Body.InnerText;
                Assert.Contains("Backup Compression Default", text);
            }
        }
    }
}
