using System.Collections.Generic;
using System.IO;
using DocumentFormat.OpenXml.Packaging;
using NetworkAssessment.Exchange2.Data;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.ExchangeAssessmentReports;
using NetworkAssessment.style;
using NetworkAssessment.Util;
using Xunit;

namespace NetworkAssessment.Tests
{
    // J023.13: the Exchange risk report is written from a parsed .edf and opens as a document that lists the
    // mailbox near its quota and the empty distribution list.
    public class SecExchangeRiskReportTests
    {
        [Fact]
        public void ExchangeRiskReportIsWritten()
        {
            ExchangeAssessment2 edf = ExchangeAssessmentParser2.ParseEdf(ScanZip.Make(
                ("edf/edf.dat", "<Root><guid>g-5</guid><exchangeVersion>2016</exchangeVersion><culture>en-US</culture></Root>"),
                ("edf/users/1.csv", "DisplayName,PrimarySmtpAddress\nAnn,ann@corp.com\n"),
                ("edf/mailboxes/1.csv", "Database,UseDatabaseQuotaDefaults,IsMailboxEnabled,ProhibitSendReceiveQuota\nDB1,True,True,unlimited\n"),
                ("edf/mailboxstats/1.csv", "TotalItemSize,TotalDeletedItemSize\n\"1.8 GB (1,932,735,283 bytes)\",\"0 B (0 bytes)\"\n"),
                ("edf/MailboxDatabase.csv", "Name,ProhibitSendReceiveQuota,ProhibitSendQuota\n" +
                    "DB1,\"2 GB (2,147,483,648 bytes)\",\"1.9 GB (2,040,109,465 bytes)\"\n"),
                ("edf/DistributionGroups.csv", "DisplayName,PrimarySmtpAddress\nSales,sales@corp.com\n")));

            ReportLogger.ClearLogs();
            byte[] bytes = ExchangeClientRiskReport2.GenerateDocumentBytes(
                new Issue.ReportParameterCollection(new List<string>(), new List<string>()), DefaultTheme.Create(),
                new DefaultIndependentSoftStyle(), edf, null, null, null, null, null);

            Assert.True(bytes.Length > 0, ReportLogger.GetLogs());
            using (var doc = WordprocessingDocument.Open(new MemoryStream(bytes), false))
            {
                string text = doc.MainDocumentPart.Document.Body.InnerText;
                Assert.Contains("Mailbox Size versus Quota (>75%)", text);
                Assert.Contains("Empty Distribution Lists", text);
            }
        }
    }
}
