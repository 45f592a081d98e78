using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Xml;
using Microsoft.VisualBasic.FileIO;
using Xunit;
using Row = System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<string, string>>;

namespace ExchangeDetective.Tests
{
    // The .edf that DataCollection writes, checked against what 023's ExchangeAssessmentParser2
    // reads: folder and file names, the one-row files it needs, the columns it looks up, edf.dat.
    public class EdfLayoutTests
    {
        // Names copied from ExchangeAssessmentParser2.
        static readonly string[] ReaderFolders = { "users", "activesyncdevicestats", "activesyncmailboxpolicies", "casmailboxes",
            "logonstatistics", "mailboxes", "mailboxfolderstats", "mailboxperms", "msolusers", "mailboxstats", "distributiongroupmembers",
            "publicfolders", "publicfolderadministrativepermissions", "publicfolderclientpermissions", "publicfolderitemstatistics", "publicfolderstatistics" };
        static readonly string[] ReaderFiles = { "DistributionGroups", "ExchangeServer", "MailboxDatabase", "RetentionPolicies", "RetentionPolicyTags",
            "PublicFolderDatabases", "MailboxServer", "ClientAccessArray", "ClientAccessServer", "TransportServer", "TransportConfig", "SendConnector",
            "ReceiveConnector", "ExchangeCertificate", "OWAVirtualDirectory", "OutlookAnywhere", "ActiveSyncVirtualDirectory",
            "ActiveSyncOrganizationSettings", "ECPVirtualDirectory", "RPCClientAccess", "DatabaseAvailabilityGroup", "DatabaseAvailabilityGroupNetwork",
            "MailboxDatabaseBreakdown" };

        // Answers each command from the objects the test gives, by the command's first word.
        class TableShell : IExchangeShell
        {
            public string connectError = "";
            public Func<string, List<Row>> answer;
            public List<string> scripts = new List<string>();
            public string Connect(CollectionSettings settings) { return connectError; }
            public List<Row> Invoke(string script, List<string> errors)
            {
                scripts.Add(script);
                return answer(script) ?? new List<Row>();
            }
            public void Close() { }
            public void Kill() { }
        }

        static Row R(params string[] kv)
        {
            Row row = new Row();
            for (int i = 0; i < kv.Length; i += 2) row.Add(new KeyValuePair<string, string>(kv[i], kv[i + 1]));
            return row;
        }

        static List<Row> Answer(string script)
        {
            string ann = "CN=Ann,DC=example,DC=test";
            switch (script.Split(' ')[0])
            {
                case "Get-ExchangeServer": return new List<Row> { R("Name", "EX1", "AdminDisplayVersion", "Version 15.1 (Build 225.42)") };
                case "Get-Mailbox": return new List<Row> {
                    R("DisplayName", "Lee, \"Ann\"", "DistinguishedName", ann, "Database", "DB1", "PrimarySmtpAddress", "ann@example.test"),
                    R("DisplayName", "Bob", "DistinguishedName", "CN=Bob,DC=example,DC=test", "Database", "DB1") };
                case "Get-User": return new List<Row> { R("DisplayName", script.Contains(ann) ? "Lee, \"Ann\"" : "Bob", "SamAccountName", "x") };
                case "Get-CASMailbox": return new List<Row> { R("ActiveSyncMailboxPolicy", "Default") };
                case "Get-ActiveSyncMailboxPolicy": return new List<Row> { R("Name", "Default") };
                case "Get-MailboxStatistics": return new List<Row> { R("TotalItemSize", "1.5 MB (1,572,864 bytes)") };
                case "Get-DistributionGroup": return new List<Row> { R("DisplayName", "Sales", "DistinguishedName", "CN=Sales") };
                case "Get-DistributionGroupMember": return new List<Row> { R("DisplayName", "Bob", "PrimarySmtpAddress", "bob@example.test"), R("DisplayName", "Ann") };
                case "Get-MailboxDatabase": return new List<Row> { R("Name", "DB1", "Server", "EX1", "Identity", "DB1") };
                case "Get-PublicFolder": return new List<Row> { R("Identity", "\\", "Name", "IPM_SUBTREE"), R("Identity", "\\Sales", "Name", "Sales") };
                case "Get-PublicFolderStatistics": return new List<Row> { R("ItemCount", "3") };
            }
            return null;
        }

        internal static string[][] Csv(ZipArchive zip, string entry)
        {
            using (TextFieldParser p = new TextFieldParser(zip.GetEntry(entry).Open()))
            {
                p.SetDelimiters(",");
                p.HasFieldsEnclosedInQuotes = true;
                List<string[]> lines = new List<string[]>();
                while (!p.EndOfData) lines.Add(p.ReadFields());
                return lines.ToArray();
            }
        }

        internal static string Field(string[][] csv, int row, string column)
        {
            return csv[row][Array.IndexOf(csv[0], column)];
        }

        [Fact]
        public void EdfHoldsTheFilesAndColumnsTheReaderReads()
        {
            string dir = EddcTests.NewDir();
            TableShell shell = new TableShell { answer = Answer };
            List<string> warnings = new List<string>();
            DataCollection.Run(new List<string> { "-server", "ex1", "-user", "admin", "-pwd", "pw", "-comment", "tested", "-outbase", "scan", "-workdir", dir },
                dir, null, ref warnings, shell);
            Assert.Empty(warnings);

            using (ZipArchive zip = ZipFile.OpenRead(Path.Combine(dir, "scan.edf")))
            {
                List<string> names = zip.Entries.Select(e => e.FullName).ToList();
                foreach (string name in names.Where(n => n != "edf/edf.dat"))
                {
                    string[] parts = name.Split('/');
                    Assert.True(parts.Length == 3 ? ReaderFolders.Contains(parts[1]) && parts[2].EndsWith(".csv")
                        : ReaderFiles.Contains(Path.GetFileNameWithoutExtension(parts[1])), name);
                }

                // One user per number, one row per file, the same number in each per-user folder.
                string[][] user = Csv(zip, "edf/users/00001.csv");
                Assert.Equal(2, user.Length);
                Assert.Equal("Lee, \"Ann\"", Field(user, 1, "DisplayName"));
                Assert.Equal("ann@example.test", Field(Csv(zip, "edf/mailboxes/00001.csv"), 1, "PrimarySmtpAddress"));
                Assert.Equal("Bob", Field(Csv(zip, "edf/users/00002.csv"), 1, "DisplayName"));
                Assert.Contains("edf/activesyncmailboxpolicies/00002.csv", names);
                Assert.Contains("-Identity 'CN=Bob,DC=example,DC=test'", shell.scripts.First(s => s.StartsWith("Get-MailboxStatistics -Identity 'CN=Bob")));

                // Members: one file each, naming the group by the DisplayName of DistributionGroups.csv.
                Assert.Equal("Sales", Field(Csv(zip, "edf/DistributionGroups.csv"), 1, "DisplayName"));
                string[][] member = Csv(zip, "edf/distributiongroupmembers/00001.csv");
                Assert.Equal(new[] { "DistributionGroup", "MemberDisplayName", "MemberPrimarySmtpAddress" }, member[0]);
                Assert.Equal(new[] { "Sales", "Bob", "bob@example.test" }, member[1]);
                Assert.Equal(2, Csv(zip, "edf/distributiongroupmembers/00002.csv").Length);

                string[][] breakdown = Csv(zip, "edf/MailboxDatabaseBreakdown.csv");
                Assert.Equal(new[] { "Name", "Server", "StorageGroupName", "No. Of Mbx", "Size (MB)", "Size (GB)" }, breakdown[0]);
                Assert.Equal(new[] { "DB1", "EX1", "", "2", 3.0.ToString("0.00"), 0.0.ToString("0.00") }, breakdown[1]);

                Assert.Equal("\\Sales", Field(Csv(zip, "edf/publicfolders/00002.csv"), 1, "Identity"));
                Assert.Contains("edf/publicfolderstatistics/00002.csv", names);

                XmlDocument dat = new XmlDocument();
                using (StreamReader sr = new StreamReader(zip.GetEntry("edf/edf.dat").Open())) dat.LoadXml(sr.ReadToEnd());
                Assert.Equal("2016", dat.SelectSingleNode("Root/exchangeVersion").InnerText);
                Assert.Equal(ExchangeDataCollector.Version.version, dat.SelectSingleNode("Root/programVersion").InnerText);
                Assert.Equal("tested", dat.SelectSingleNode("Root/comment").InnerText);
                Assert.Equal("ex1", dat.SelectSingleNode("Root/settingServer").InnerText);
                DateTime.ParseExact(dat.SelectSingleNode("Root/runDateFormattedUtc").InnerText, "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
                foreach (string key in new[] { "runDate", "guid", "culture", "machineName", "userDomain" })
                    Assert.NotNull(dat.SelectSingleNode("Root/" + key));
            }
        }

        [Fact] // The appliance takes a failed Exchange Online connection's reason from collection.log.
        public void OnlineConnectionFailureIsLoggedAsTheApplianceReadsIt()
        {
            string dir = EddcTests.NewDir();
            List<string> warnings = new List<string>();
            DataCollection.Run(new List<string> { "-exchangeversion", "365", "-appid", "app", "-certthumbprint", "AB12", "-organization", "example.test", "-workdir", dir },
                dir, null, ref warnings, new TableShell { connectError = "Access denied: certificate not found", answer = Answer });
            Assert.Equal(new[] { "Failed to connect to Exchange: Access denied: certificate not found" }, warnings);
            string log = File.ReadAllText(Path.Combine(dir, "collection.log"));
            Assert.Equal("Access denied", Utility.MyUtility.GetStringBetween(log, "PerformConnectionWithCertAuth : Error:", ":").Trim());
            Assert.False(File.Exists(Path.Combine(dir, "eddc.edf")));
        }
    }
}
