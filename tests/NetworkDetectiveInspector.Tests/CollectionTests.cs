using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using ApplianceBackend;
using Ionic.Zip;
using Xunit;

namespace NetworkDetectiveInspector.Tests
{
    // Each kind of collection as the agent runs it: a task from the back-end stand-in, the collector started from
    // collectors\<name>\ beside the agent (as the build places it), and the upload the stand-in receives.
    public class CollectionTests : AgentFolder
    {
        private static readonly string Bin = AppDomain.CurrentDomain.BaseDirectory;
        private readonly string deviceId = "DEV" + new Random().Next(100000, 999999);
        private readonly BackendServer server = new BackendServer().Start();

        public CollectionTests() { Config(server, deviceId, "connectorid=C1\nstatusupdatesecs=2\n"); }

        public override void Dispose()
        {
            server.Dispose();
            base.Dispose();
        }

        // Places the collectors, runs the agent until the task's result is uploaded and returns the upload's entries.
        private Dictionary<string, byte[]> Collect(string collectors, string task, string flags, Dictionary<string, string> env = null, string agentExe = "NetworkDetectiveInspector.exe")
        {
            foreach (string collector in collectors.Split(','))
            {
                string from = Path.Combine(Bin, "collectors", collector);
                foreach (string f in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
                {
                    string to = Path.Combine(dir, "collectors", collector, f.Substring(from.Length + 1));
                    Directory.CreateDirectory(Path.GetDirectoryName(to));
                    File.Copy(f, to, true);
                }
            }
            server.AddTask(new BackendTask { Id = 700, Name = task, SiteName = "SiteA", Parameters = { ["Flags"] = flags } });
            Call upload;
            using (Process agent = Start("mono-service", "--no-daemon -l:" + Path.Combine(dir, "agent.lock") + " " + agentExe, env))
            {
                agent.BeginOutputReadLine();
                agent.BeginErrorReadLine();
                // the appliance's upload, or the remote data collector's through the connector transfer service
                try { upload = server.WaitFor(c => (c.Method == "PutScan" && c.Get("id") == "700") || c.Method == "PutConnectorData", 240000); }
                finally { agent.Kill(); agent.WaitForExit(10000); }
            }
            Assert.NotNull(upload);
            var entries = new Dictionary<string, byte[]>();
            byte[] contents = upload.GetBytes("contents") ?? Convert.FromBase64String(upload.Parameters["request"].Element(BackendServer.Ns + "Contents").Value);
            using (var zip = ZipFile.Read(new MemoryStream(contents)))
                foreach (ZipEntry e in zip.Entries.Where(e => !e.IsDirectory))
                    using (var ms = new MemoryStream()) { e.Extract(ms); entries[e.FileName] = ms.ToArray(); }
            return entries;
        }

        private static string HostsFile(string file, params string[] hosts)
        {
            File.WriteAllText(file, "{" + string.Join(",", hosts.Select(h => "\"" + h + @""": { ""root\\cimv2"": {
                ""Win32_OperatingSystem"": [ { ""Caption"": ""Windows on " + h + @""", ""WindowsDirectory"": ""C:\\Windows"" } ],
                ""Win32_ComputerSystem"": [], ""Win32_BIOS"": [], ""Win32_TimeZone"": [], ""Win32_Processor"": [], ""Win32_NTLogEvent"": [],
                ""Win32_Process"": [], ""Win32_Process.Create"": [ { ""out"": { ""ReturnValue"": 0, ""ProcessId"": 4242 } } ] } }")) + "}");
            return file;
        }

        [Fact]
        public void DetectorNdcscan_UploadsTheNdfOfTheRangesHosts_AndKeepsTheirAddresses()
        {
            string hosts = HostsFile(Path.Combine(dir, "hosts.json"), ".", "127.0.0.2", "127.0.0.3");
            var entries = Collect("ndc,wmidispatcher", "ndcscan", "-ipranges|127.0.0.1-127.0.0.3|-skipinternet|-detector", new Dictionary<string, string> { ["WMI_HOSTS_FILE"] = hosts });

            string extracted = Path.Combine(dir, "ndf");
            using (var ndf = ZipFile.Read(new MemoryStream(entries["ndscan-700.ndf"]))) ndf.ExtractAll(extracted);
            using (var db = new SQLiteConnection("Data Source=" + Path.Combine(extracted, "ndscan-700.s3db") + ";Pooling=False"))
            {
                db.Open();
                var os = new SQLiteCommand("SELECT os FROM computers WHERE wmiWorks = 'True' ORDER BY os", db).ExecuteReader();
                var names = new List<string>();
                while (os.Read()) names.Add(os.GetString(0));
                Assert.Equal(new[] { "Windows on .", "Windows on 127.0.0.2", "Windows on 127.0.0.3" }, names);
            }
            // the detector's push targets, written by nddc -buildipsfile
            Assert.Equal(new[] { "127.0.0.1", "127.0.0.2", "127.0.0.3" }, File.ReadAllLines(Path.Combine(dir, "state", "accessible-ips.txt")).OrderBy(s => s));
            Assert.Contains("Network: 3 of 3 addresses answered.", File.ReadAllText(Path.Combine(dir, "tmp", "ndc", "status-ndc.txt")));
        }

        [Fact]
        public void TorlatixDetectorNdcscan_UploadsTheNdfAndTheSecurityScanOfTorlatix()
        {
            // TORLATIX enabled as the maintenance task userftdc leaves it: c:\rfshare\userftdc.txt, read when the agent starts
            Directory.CreateDirectory(Path.Combine(dir, "c:", "rfshare"));
            File.WriteAllText(Path.Combine(dir, "c:", "rfshare", "userftdc.txt"), "");
            string hosts = HostsFile(Path.Combine(dir, "hosts.json"), ".");
            var entries = Collect("torlatix", "ndcscan", "-ipranges|127.0.0.1|-skipinternet|-detector", new Dictionary<string, string> { ["WMI_HOSTS_FILE"] = hosts, ["SDC_PORT_SERVER"] = "127.0.0.1" });
            Assert.Contains("ndscan-700.ndf", entries.Keys);
            Assert.True(entries["ndscan-700.sdf"].Length > 0); // torlatix's -security collection, which nddc doesn't write
        }

        [Fact]
        public void Pushscan_UploadsWhatThePushedComputersLeft()
        {
            string hosts = HostsFile(Path.Combine(dir, "hosts.json"), "127.0.0.2");
            // Under Mono the share \\127.0.0.2\admin$ is the folder /127.0.0.2/admin$; the collector run there left its zip.
            string remote = Path.Combine("/127.0.0.2", "admin$", "NetworkDetective-" + deviceId);
            Directory.CreateDirectory(remote);
            File.WriteAllText(Path.Combine(remote, "pc2-result.zip"), "pc2");
            Directory.CreateDirectory(Path.Combine(dir, "collectors", "wmidispatcher"));
            File.WriteAllText(Path.Combine(dir, "collectors", "wmidispatcher", "NetworkDetectiveDataCollectorNoRun.exe"), "");
            var rpc = new TcpListener(IPAddress.Parse("127.0.0.2"), 135);
            rpc.Start();
            Dictionary<string, byte[]> entries;
            try { entries = Collect("wmidispatcher", "pushscan", "-computers|127.0.0.2,127.0.0.3", new Dictionary<string, string> { ["WMI_HOSTS_FILE"] = hosts }); }
            finally
            {
                rpc.Stop();
                if (Directory.Exists(remote)) Directory.Delete(remote, true);
            }

            Assert.Equal("pc2", Encoding.UTF8.GetString(entries["pc2-result.zip"]));
            string log = Encoding.UTF8.GetString(entries["logs/mainLog.txt"]);
            Assert.Contains("127.0.0.2 (127.0.0.2): Success. 1 file(s) collected.", log);
            Assert.Contains("127.0.0.3 (127.0.0.3): Failed. Could not connect to port 135.", log);
        }

        [Fact]
        public void Mscloudscan_UploadsTheTenantsCollections()
        {
            using (var graph = new GraphServer.GraphStandIn("client-1", "secret-1", File.ReadAllText(Path.Combine(Bin, "sample-tenant.json"))))
            using (var azure = new AzureServer.AzureStandIn("client-1", "secret-1", File.ReadAllText(Path.Combine(Bin, "resources.json"))))
            {
                var entries = Collect("msclouddc", "mscloudscan", "-usePlainCreds|true|-mscloudclientid|client-1|-mscloudclientsecret|secret-1|-mscloudtenantid|4D2C8E1A-5B3F-4E6D-9A7C-1F0E2D3C4B5A|-graphbaseurl|" + graph.BaseUrl + "|-azurebaseurl|" + azure.BaseUrl);
                Assert.Contains("mscloudscan-700.adf", entries.Keys);
                Assert.Contains("mscloudscan-700.azdf", entries.Keys);
            }
        }

        [Fact]
        public void Awscloudscan_UploadsTheAccountsCollection()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            using (Process moto = Process.Start(new ProcessStartInfo("python3", Path.Combine(Bin, "awsserver.py") + " -H 127.0.0.1 -p " + port) { UseShellExecute = false, RedirectStandardError = true }))
            {
                moto.BeginErrorReadLine();
                try
                {
                    string key = Utility.EncryptionUtil.EncryptFIPS("testing");
                    var entries = Collect("awsclouddc", "awscloudscan", "-awsaccesskeyid|" + key + "|-awssecretaccesskey|" + key, new Dictionary<string, string> { ["AWS_ENDPOINT_URL"] = "http://127.0.0.1:" + port });
                    Assert.True(entries["awscloudscan-700.aws"].Length > 0);
                }
                finally { moto.Kill(); moto.WaitForExit(); }
            }
        }

        [Fact]
        public void Sqlscan_UploadsTheDdfOfTheServer()
        {
            using (var sql = new SqlTdsServer.SqlServerStandIn("sa", "Secr3t pw", File.ReadAllText(Path.Combine(Bin, "sample-server.json"))))
            {
                var entries = Collect("sqldc", "sqlscan", "-server|127.0.0.1|-port|" + sql.Port + "|-user|sa|-epwd2|" + Utility.EncryptionUtil.EncryptFIPS("Secr3t pw"));
                Assert.StartsWith("Connection Successful.", Encoding.UTF8.GetString(entries["connectionresult.txt"]));
                using (var ddf = ZipFile.Read(new MemoryStream(entries["sqlscan-700.ddf"])))
                    Assert.True(ddf["ddf/results.dat"].UncompressedSize > 0);
            }
        }

        [Fact]
        public void RemoteDataCollector_UploadsItsCollectionThroughTheConnectorTransfer()
        {
            var entries = Collect("sqldc", "sqlscan", "-server|127.0.0.1|-port|1|-user|sa|-epwd2|" + Utility.EncryptionUtil.EncryptFIPS("pw"), null, "RemoteDataCollector.exe");
            Assert.Equal("C1", server.Calls.Single(c => c.Method == "PutConnectorData").Parameters["request"].Element(BackendServer.Ns + "ConnectorId").Value);
            Assert.Contains("connectionresult.txt", entries.Keys);
        }

        [Fact]
        public void Exchangescan_UploadsTheEdfOfTheOrganisation()
        {
            var entries = Collect("edc", "exchangescan", "-server|exch01|-user|CORP\\admin|-epwd2|" + Utility.EncryptionUtil.EncryptFIPS("Exch p1"),
                new Dictionary<string, string> { ["EXCHANGE_ORG_FILE"] = Path.Combine(Bin, "sample-org.json") });
            using (var edf = ZipFile.Read(new MemoryStream(entries["exchangescan-700.edf"])))
            using (var ms = new MemoryStream())
            {
                edf["edf/MailboxDatabase.csv"].Extract(ms);
                Assert.Contains("DB01", Encoding.UTF8.GetString(ms.ToArray()));
            }
        }
    }
}
