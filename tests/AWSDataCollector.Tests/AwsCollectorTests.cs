using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Utility;
using Xunit;

namespace AWSDataCollector.Tests
{
    /// <summary>The local AWS stand-in (stubs/AWSServer: moto, keys "testing") on a free 127.0.0.1 port, stopped on Dispose.</summary>
    public sealed class AwsServer : IDisposable
    {
        private readonly Process _process;
        public string Url { get; }

        public AwsServer()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            Url = "http://127.0.0.1:" + port;
            var start = new ProcessStartInfo("python3", "awsserver.py -H 127.0.0.1 -p " + port) { UseShellExecute = false, RedirectStandardError = true, RedirectStandardOutput = true };
            _process = Process.Start(start);
            _process.BeginErrorReadLine();
            _process.BeginOutputReadLine();
            for (var until = DateTime.Now.AddSeconds(60); ; Thread.Sleep(200))
            {
                try { using (new TcpClient("127.0.0.1", port)) return; }
                catch (SocketException) when (DateTime.Now < until && !_process.HasExited) { }
            }
        }

        public void Dispose()
        {
            if (!_process.HasExited) _process.Kill();
            _process.WaitForExit();
        }
    }

    /// <summary>One stand-in seeded by seed.py with instances in two regions, buckets, users, databases and more.</summary>
    public sealed class SeededAws : IDisposable
    {
        public AwsServer Server { get; } = new AwsServer();
        public List<string> InstanceIds { get; }
        public List<string> InstanceRegions { get; }

        public SeededAws()
        {
            var seed = Process.Start(new ProcessStartInfo("python3", "seed.py " + Server.Url) { UseShellExecute = false, RedirectStandardOutput = true });
            var instances = seed.StandardOutput.ReadToEnd().Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries).Select(l => l.Split(' ')).ToList();
            InstanceIds = instances.Select(i => i[0]).ToList();
            InstanceRegions = instances.Select(i => i[1]).ToList();
            seed.WaitForExit();
            Assert.Equal(0, seed.ExitCode);
        }

        public void Dispose() => Server.Dispose();
    }

    public class AwsCollectorTests : IClassFixture<SeededAws>, IDisposable
    {
        private readonly SeededAws _aws;
        private readonly string _workdir = Path.Combine(Path.GetTempPath(), "awsdc-" + Guid.NewGuid().ToString("N"));

        public AwsCollectorTests(SeededAws aws)
        {
            _aws = aws;
            Directory.CreateDirectory(_workdir);
        }

        public void Dispose() => Directory.Delete(_workdir, true);

        /// <summary>Runs awsclouddc.exe as the appliance does: the command line on standard input.</summary>
        private static string RunCollector(string stdin, string endpoint, params string[] args)
        {
            var start = new ProcessStartInfo("mono", "awsclouddc.exe " + string.Join(" ", args))
            {
                UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true,
                WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory
            };
            start.EnvironmentVariables["MONO_IOMAP"] = "all";
            if (endpoint != null) start.EnvironmentVariables["AWS_ENDPOINT_URL"] = endpoint;
            using (var process = Process.Start(start))
            {
                process.StandardInput.Write(stdin);
                process.StandardInput.Close();
                string output = process.StandardOutput.ReadToEnd();
                Assert.True(process.WaitForExit(300000), "awsclouddc.exe did not finish");
                return output;
            }
        }

        private static List<string> Column(SQLiteConnection db, string sql, params SQLiteParameter[] parameters)
        {
            using (var cmd = new SQLiteCommand(sql, db))
            {
                cmd.Parameters.AddRange(parameters);
                using (var reader = cmd.ExecuteReader())
                {
                    var values = new List<string>();
                    while (reader.Read()) values.Add(Convert.ToString(reader.GetValue(0)));
                    return values;
                }
            }
        }

        [Fact]
        public void Version_PrintsTheCollectorVersion()
        {
            Assert.Equal(AWSDataCollector.Version.version, RunCollector("", null, "-silent", "-v").Trim());
        }

        [Fact]
        public void Inventory_WritesTheSeededAccountIntoAPasswordLockedAwsFile()
        {
            string key = EncryptionUtil.EncryptFIPS("testing");
            File.WriteAllLines(Path.Combine(_workdir, "aws-params.txt"), new[] { "-awsaccesskeyid", key, "-awssecretaccesskey", key, "-outbase", "acct" });

            RunCollector("-workdir " + _workdir + " -file aws-params.txt", _aws.Server.Url);

            string bundle = Path.Combine(_workdir, "acct.aws");
            Assert.True(File.Exists(bundle));
            Assert.False(File.Exists(Path.Combine(_workdir, "acct.s3db")));
            using (ZipArchive zip = ZipFile.OpenRead(bundle))
            {
                Assert.Equal(new[] { "acct.log", "acct.s3db", "aws-params.txt", "awsCloudRun.log" }, zip.Entries.Select(e => e.FullName).OrderBy(n => n, StringComparer.Ordinal));
                zip.GetEntry("acct.s3db").ExtractToFile(Path.Combine(_workdir, "out.s3db"));
            }
            string database = "Data Source=" + Path.Combine(_workdir, "out.s3db");
            using (var plain = new SQLiteConnection(database))
            {
                plain.Open();
                Assert.Throws<SQLiteException>(() => Column(plain, "select count(*) from sqlite_master"));
            }
            using (var db = new SQLiteConnection(database + ";Password=<DB_PASSWORD>"))
            {
                db.Open();
                Assert.Equal(_aws.InstanceIds.OrderBy(i => i), Column(db, "select InstanceId from EC2InstancesPELMEVAN order by InstanceId"));
                string westId = _aws.InstanceIds[_aws.InstanceRegions.IndexOf("eu-west-1")];
                Assert.Contains(".eu-west-1.", Column(db, "select PrivateDnsName from EC2InstancesPELMEVAN where InstanceId = @id", new SQLiteParameter("@id", westId)).Single());
                Assert.Equal(new[] { "seeded-bucket-one", "seeded-bucket-two" }, Column(db, "select BucketName from RDSBucketsPELMEVAN order by BucketName"));
                Assert.Equal("4096", Column(db, "select BucketSizeInBytes from RDSBucketsPELMEVAN where BucketName = 'seeded-bucket-one'").Single());
                Assert.Equal(new[] { "alice", "bob", "stand-in" }, Column(db, "select UserName from IamUsersPELMEVAN order by UserName"));
                Assert.Equal(Column(db, "select UserId from IamUsersPELMEVAN where UserName = 'alice'"), Column(db, "select AttachedUsersByID from IamManagedPoliciesPELMEVAN"));
                Assert.Equal("admins", Column(db, "select GroupName from IamGroupsPELMEVAN").Single());
                Assert.Equal(new[] { "seeded-db", "seeded-db-nosubnets" }, Column(db, "select DBInstanceIdentifier from RDSDatabasesPELMEVAN order by DBInstanceIdentifier"));
                Assert.Equal("seeded-lb", Column(db, "select LoadBalancerName from EBSLoadBalancersPELMEVAN").Single());
                Assert.Equal("Jane Doe", Column(db, "select FullName from AccountInfoPELMEVAN where ContactType = 'Primary'").Single());
                Assert.Equal("123456789012", Column(db, "select AccountID from AccountsPELMEVAN").Single());
                Assert.Equal("123456789012", Column(db, "select MasterAccountID from OrganizationPELMEVAN").Single());
                Assert.Equal("us-east-1", Column(db, "select Region from ServiceDetailsPELMEVAN where ServiceName = 'ec2' and Enabled = 1").Single());
                Assert.Equal("1", Column(db, "select AuthenticationWorked from CollectionDetails").Single());
            }
        }

        [Fact]
        public void BadCredentials_FailTheConnectionCheckAndBundleOnlyTheRunLog()
        {
            string key = EncryptionUtil.EncryptFIPS("AKIAUNKNOWNKEY000000");
            RunCollector("", _aws.Server.Url, "-silent", "-workdir", _workdir, "-awsaccesskeyid", key, "-awssecretaccesskey", key);
            Assert.Contains("ERROR: Connection failed!", File.ReadAllText(Path.Combine(_workdir, "awsCloudRun.log")));
            using (ZipArchive zip = ZipFile.OpenRead(Path.Combine(_workdir, "aws-collection.aws")))
                Assert.Equal("awsCloudRun.log", zip.Entries.Single().FullName);
        }

        [Fact]
        public void MissingWorkFolder_StopsBeforeWritingAnything()
        {
            string missing = Path.Combine(_workdir, "missing");
            string output = RunCollector("", _aws.Server.Url, "-silent", "-workdir", missing);
            Assert.Contains("Option -workdir = " + missing + " does not exist.", output);
            Assert.Empty(Directory.GetFileSystemEntries(_workdir));
        }

        [Fact]
        public void ChkPid_SaysRunningWhileTheCollectorRuns()
        {
            // a collector that waits for its command line on standard input, as the appliance starts it
            var start = new ProcessStartInfo("mono", "awsclouddc.exe") { UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true, WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory };
            using (var running = Process.Start(start))
            {
                File.WriteAllText(Path.Combine(_workdir, "awsclouddc-pid.txt"), running.Id.ToString());
                Assert.Equal("Running.", RunCollector("", null, "-silent", "-workdir", _workdir, "-chkpid").Trim());
                running.StandardInput.Write("-v");
                running.StandardInput.Close();
                running.WaitForExit();
            }
        }

        private sealed class Reports : IProgress<string>
        {
            public readonly List<string> Seen = new List<string>();
            public void Report(string value) { lock (Seen) Seen.Add(value); }
        }

        [Fact]
        public void Cancel_RemovesTheScanFilesAndWritesNoAwsFile()
        {
            Environment.SetEnvironmentVariable("AWS_ENDPOINT_URL", _aws.Server.Url);
            var client = new AWSDataCollectionLib.GatherAllDataClient("testing", "testing", "run", _workdir);
            var progress = new Reports();

            client.GenerateScanData(new CancellationToken(true), progress).Wait();

            Assert.Contains("Scan Cancelled. Cleaning up", progress.Seen);
            Assert.Empty(Directory.GetFiles(_workdir));
        }
    }
}
