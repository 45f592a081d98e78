using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading;
using AzureGraphUtil;
using AzureServer;
using GraphServer;
using Newtonsoft.Json.Linq;
using Utility;
using Xunit;

namespace MSCloudDataCollector.Tests
{
    // msclouddc.exe (010) run as a user runs it, against the Graph and Azure stand-ins; the tests read what it leaves.
    public class CollectorRun : IDisposable
    {
        public const string ClientId = "8e6f4a2c-1d3b-4c5e-9f7a-0b2d4e6f8a1c";
        public const string Secret = "test-secret";
        public const string TenantId = "4D2C8E1A-5B3F-4E6D-9A7C-1F0E2D3C4B5A";
        public const string DbPassword = "<DB_PASSWORD>"; // 010 DBHelper.dbpwd

        private static readonly string Bin = AppDomain.CurrentDomain.BaseDirectory;
        private static readonly string Exe = Path.GetFullPath(Path.Combine(Bin, "../../../../../010_MSCloudDataCollector/bin",
            new DirectoryInfo(Bin).Parent.Name, "net48/msclouddc.exe"));

        public readonly GraphStandIn Graph = new GraphStandIn(ClientId, Secret, File.ReadAllText(Path.Combine(Bin, "sample-tenant.json")), pageSize: 2);
        public readonly AzureStandIn Azure = new AzureStandIn(ClientId, Secret, File.ReadAllText(Path.Combine(Bin, "resources.json")));
        private readonly List<string> _dirs = new List<string>();
        public readonly string Dir;

        // One full run with FIPS-encrypted credentials in a -file parameter file.
        public CollectorRun()
        {
            Dir = NewDir();
            File.WriteAllLines(Path.Combine(Dir, "params.txt"), new[]
            {
                "-mscloudclientid", EncryptionUtil.EncryptFIPS(ClientId), "-mscloudclientsecret", EncryptionUtil.EncryptFIPS(Secret),
                "-mscloudtenantid", EncryptionUtil.EncryptFIPS(TenantId), "-outbase", "tenant"
            });
            Run("-workdir", Dir, "-file", "params.txt", "-consoleredirect", "-graphbaseurl", Graph.BaseUrl, "-azurebaseurl", Azure.BaseUrl);
        }

        public string NewDir()
        {
            var dir = Path.Combine(Path.GetTempPath(), "msclouddc-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            _dirs.Add(dir);
            return dir;
        }

        public string Run(params string[] args)
        {
            var start = new ProcessStartInfo("mono", "\"" + Exe + "\" " + string.Join(" ", args.Select(a => "\"" + a + "\"")))
            {
                WorkingDirectory = Path.GetDirectoryName(Exe), UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true
            };
            start.EnvironmentVariables["MONO_IOMAP"] = "all";
            using (var process = Process.Start(start))
            {
                process.StandardInput.Close();
                var output = process.StandardOutput.ReadToEnd();
                Assert.True(process.WaitForExit(300000), "msclouddc did not finish");
                return output;
            }
        }

        // The database in a bundle, opened with the collector's password.
        public List<object[]> Query(string bundle, string sql)
        {
            var dir = Path.Combine(Path.GetDirectoryName(bundle), Path.GetFileName(bundle) + "-out");
            if (!Directory.Exists(dir))
                ZipFile.ExtractToDirectory(bundle, dir);
            var db = Directory.GetFiles(dir, "*.s3db").Single();
            var rows = new List<object[]>();
            using (var connection = new SQLiteConnection($"Data Source={db};Password={DbPassword}"))
            {
                connection.Open();
                using (var reader = new SQLiteCommand(sql, connection).ExecuteReader())
                    while (reader.Read())
                        rows.Add(Enumerable.Range(0, reader.FieldCount).Select(reader.GetValue).ToArray());
            }
            return rows;
        }

        public void Dispose()
        {
            Graph.Dispose();
            Azure.Dispose();
            SQLiteConnection.ClearAllPools();
            foreach (var dir in _dirs)
                Directory.Delete(dir, true);
        }
    }

    public class MSCloudDataCollectorTests : IClassFixture<CollectorRun>
    {
        private readonly CollectorRun _run;

        public MSCloudDataCollectorTests(CollectorRun run)
        {
            _run = run;
        }

        private string Adf => Path.Combine(_run.Dir, "tenant.adf");

        private long Count(string table, string label) =>
            (long)_run.Query(Adf, $"SELECT COUNT(*) FROM {table} WHERE Label = '{label}'")[0][0];

        [Fact]
        public void VersionSwitchesPrintTheVersion()
        {
            Assert.Matches(@"^\d{4}\.\d{2}\.\d{2}\.\d{2}$", _run.Run("-v").Trim());
            Assert.StartsWith("version: ", _run.Run("-vf"));
        }

        [Fact]
        public void RunKeepsItsHousekeepingFilesAndBundlesTheParameterFile()
        {
            Assert.True(File.Exists(Path.Combine(_run.Dir, "msclouddc-stdout.txt")));
            Assert.True(File.Exists(Path.Combine(_run.Dir, "scan-date.txt")));
            foreach (var bundle in new[] { "tenant.adf", "tenant.azdf" })
                using (var zip = ZipFile.OpenRead(Path.Combine(_run.Dir, bundle)))
                    Assert.Contains(zip.Entries, e => e.Name == "params.txt");
            // The pid file names the finished run.
            Assert.StartsWith("Not running.", _run.Run("-chkpid", "-workdir", _run.Dir));
            Assert.StartsWith("Not running. PID file not found.", _run.Run("-chkpid", "-workdir", _run.NewDir()));
        }

        [Fact]
        public void AzdfHoldsTheAzureResourcesAndTheRunDetails()
        {
            var azdf = Path.Combine(_run.Dir, "tenant.azdf");
            Assert.Equal(2L, _run.Query(azdf, "SELECT COUNT(*) FROM azureSubscription")[0][0]);
            Assert.Equal(1L, _run.Query(azdf, "SELECT COUNT(*) FROM azureVirtualMachine")[0][0]);
            var details = _run.Query(azdf, "SELECT property FROM collectionDetails").Select(r => (string)r[0]).ToList();
            Assert.Contains("dllVersion", details);
            Assert.Contains("guid", details);
        }

        [Fact]
        public void AdfHoldsTheWholeTenantInAPasswordProtectedDatabase()
        {
            _run.Query(Adf, "SELECT 1");
            Assert.NotEqual("SQLite format 3", new string(File.ReadAllBytes(Path.Combine(Adf + "-out", "tenant-adf.s3db")).Take(15).Select(b => (char)b).ToArray()));

            // Users come through @odata.nextLink pages (page size 2), each with its manager, groups, devices and drives.
            Assert.Equal(3, Count("User", "Users"));
            Assert.Equal("u1", _run.Query(Adf, "SELECT Id FROM User WHERE Label = 'Manager' AND ParentId = 'u2'").Single()[0]);
            Assert.Equal(3, Count("_Group", "User Group"));
            Assert.Equal(1, Count("Device", "User Registered Device"));
            Assert.Equal(1, Count("Drive", "User Drives"));
            // Groups with members and owners; joined teams with channels, tabs and members.
            Assert.Equal(2, Count("_Group", "Groups"));
            Assert.Equal(3, Count("User", "Group Members"));
            Assert.Equal(1, Count("TeamsTab", "User Team Channel Tabs"));
            Assert.Equal(1, Count("AadUserConversationMember", "User Team Channel Members"));
            // Roles, the root site, and the tenant-wide objects.
            Assert.Equal(1, Count("User", "DirectoryRoleMembers"));
            Assert.Equal(1, Count("Site", "Site Sites"));
            Assert.Equal(1, Count("Permission", "SitePermissions"));
            Assert.Equal(2, Count("Device", "Devices"));
            Assert.Equal(1, Count("SecureScore", "Secure Scores"));
            Assert.Equal(2, Count("UserRegistrationDetails", "User Registration Details"));

            // 14 usage reports for each of 4 periods, their CSV rows as JSON.
            Assert.Equal(56, Count("Reports", "Report"));
            var outlook = (string)_run.Query(Adf, "SELECT Data FROM Reports WHERE Name = 'Outlook Activity User Detail D90'").Single()[0];
            Assert.Contains("\"userPrincipalName\":\"ben@contoso.example\"", outlook);
            Assert.Equal("3", _run.Query(Adf, "SELECT Data FROM CollectionDetails WHERE Name = 'UserCount'").Single()[0]);
        }

        [Fact]
        public void RefusedCredentialsCollectNothing()
        {
            var dir = _run.NewDir();
            _run.Run("-workdir", dir, "-usePlainCreds", "true", "-mscloudclientid", CollectorRun.ClientId, "-mscloudclientsecret", "wrong",
                "-mscloudtenantid", CollectorRun.TenantId, "-graphbaseurl", _run.Graph.BaseUrl, "-azurebaseurl", _run.Azure.BaseUrl);

            Assert.Contains("FAILED. Error Items:", File.ReadAllText(Path.Combine(dir, "adf-discovery.log")));
            using (var zip = ZipFile.OpenRead(Path.Combine(dir, "azure-collection.adf")))
                Assert.DoesNotContain(zip.Entries, e => e.Name.EndsWith(".s3db"));
            Assert.Equal(0L, _run.Query(Path.Combine(dir, "azure-collection.azdf"), "SELECT COUNT(*) FROM azureSubscription")[0][0]);
        }

        [Fact]
        public void StartChecksStopTheRun()
        {
            var missing = Path.Combine(_run.NewDir(), "missing");
            Assert.Contains("does not exist", _run.Run("-workdir", missing));
            Assert.False(Directory.Exists(missing));

            // Credentials that are not FIPS-encrypted (no -usePlainCreds) stop the run after the log names them.
            var dir = _run.NewDir();
            _run.Run("-workdir", dir, "-mscloudclientid", CollectorRun.ClientId, "-mscloudclientsecret", CollectorRun.Secret, "-mscloudtenantid", CollectorRun.TenantId);
            Assert.Contains("Failed to decrypt mscloudclientsecret.", File.ReadAllText(Path.Combine(dir, "mscloudRun.log")));
            Assert.False(File.Exists(Path.Combine(dir, "azure-collection.azdf")));
        }

        [Fact]
        public void ATokenTheServerDidNotIssueEndsTheCollectionAsConnectionFailed()
        {
            using (var helper = new AzureGraphHelper { GraphBaseUrl = _run.Graph.BaseUrl })
            {
                var expired = DateTime.UtcNow.AddHours(-1).ToString("o");
                Assert.True(helper.ConnectFromSavedToken(JObject.FromObject(new
                {
                    account = new { environment = "login.microsoftonline.com", homeAccountId = "u1.t1", username = "ada@contoso.example" },
                    scopes = new[] { "User.Read.All" }, expiresOn = expired, extExpiresOn = expired, accessToken = "not-issued",
                    uniqueId = "u1", tenantId = CollectorRun.TenantId, idToken = "", correlationId = Guid.NewGuid().ToString()
                })));

                var result = helper.CollectDataWithResultAsync(new Progress<string>(), CancellationToken.None).GetAwaiter().GetResult();

                Assert.Equal(CollectionResult.CollectionResultStatus.CONNECTION_FAILED, result.Status);
                Assert.Null(result.MemDB);
                Assert.Contains(result.ErrorMessages, e => e.Contains("GetUsers"));
            }
        }
    }
}
