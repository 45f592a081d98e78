using System.Linq;
using NetworkAssessment.Exchange2.Data;
using Xunit;

namespace NetworkAssessment.Tests
{
    // J023.5: an .edf (edf/edf.dat header, one CSV per user under edf/users and its per-user folders, organisation
    // CSVs) read into ExchangeAssessment2: users sorted by display name, mailbox sizes from the statistics, and the
    // database's quota applied to a mailbox that uses the database defaults. The mailbox-quota issue rules read it.
    public class ExchangeAssessmentParser2Tests
    {
        private static ExchangeAssessment2 ParseEdf(string usedBytes)
        {
            return ExchangeAssessmentParser2.ParseEdf(ScanZip.Make(
                ("edf/edf.dat", "<Root><guid>g-5</guid><exchangeVersion>2016</exchangeVersion><culture>en-US</culture></Root>"),
                ("edf/users/1.csv", "DisplayName,PrimarySmtpAddress\nZed,zed@corp.com\n"),
                ("edf/users/2.csv", "DisplayName,PrimarySmtpAddress\nAnn,ann@corp.com\n"),
                ("edf/mailboxes/2.csv", "Database,UseDatabaseQuotaDefaults,IsMailboxEnabled,ProhibitSendReceiveQuota\nDB1,True,True,unlimited\n"),
                ("edf/mailboxstats/2.csv", "TotalItemSize,TotalDeletedItemSize\n\"1 GB (" + usedBytes + " bytes)\",\"0 B (0 bytes)\"\n"),
                ("edf/MailboxDatabase.csv", "Name,ProhibitSendReceiveQuota,ProhibitSendQuota\n" +
                    "DB1,\"2 GB (2,147,483,648 bytes)\",\"1.9 GB (2,040,109,465 bytes)\"\n"),
                ("edf/DistributionGroups.csv", "DisplayName,PrimarySmtpAddress\nSales,sales@corp.com\n,none@corp.com\n")));
        }

        [Fact]
        public void EdfIsReadIntoUsersAndMailboxes()
        {
            ExchangeAssessment2 edf = ParseEdf("1,073,741,824");

            Assert.Equal("g-5", edf.guid);
            Assert.Equal("exchange2016", edf.exchangeVersion);
            Assert.Equal(new[] { "Ann", "Zed" }, edf.users2.Select(u => u.userDictionary["DisplayName"]));
            ExchangeUser2 ann = edf.users2[0];
            Assert.True(ann.hasMailbox && ann.mailboxEnabled && !ann.mailboxSizeIsUnlimited);
            Assert.Equal(1073741824L, ann.mailboxSizeBytesUsedTotal);
            Assert.Equal(2147483648L, ann.mailboxSizeBytesQuota);
            Assert.Equal(1073741824L, ann.mailboxSizeBytesFree);
            Assert.Equal("1.9 GB (2,040,109,465 bytes)  (Default)", ann.mailboxes[0]["ProhibitSendQuota"]);
            Assert.False(edf.users2[1].hasMailbox);
            Assert.Equal(new[] { "Sales" }, edf.distributionGroups.Keys);
        }

        [Fact]
        public void MailboxQuotaRulesFollowTheUsedShareOfTheQuota()
        {
            ExchangeAssessment2 half = ParseEdf("1,073,741,824"), full = ParseEdf("1,932,735,283");

            Assert.False(Issue.HasIssue(Issue.IssueType.MailboxQuota, half));
            Assert.True(Issue.HasIssue(Issue.IssueType.MailboxQuota, full));
            Assert.False(Issue.HasIssue(Issue.IssueType.MailboxNoQuota, full));
            Assert.True(Issue.HasIssue(Issue.IssueType.EmptyDistributionLists, full));
        }
    }
}
