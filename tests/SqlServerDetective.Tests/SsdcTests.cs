using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.Json.Nodes;
using Ionic.Zip;
using SqlTdsServer;
using Utility;
using Xunit;

namespace SqlServerDetective.Tests
{
    /// <summary>ssdc.exe started as the agent starts it: arguments on stdin.</summary>
    public class SsdcTests
    {
        internal static string Run(string exe, string args)
        {
            ProcessStartInfo psi = new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, exe) + "\"");
            psi.UseShellExecute = false;
            psi.RedirectStandardInput = true;
            psi.RedirectStandardOutput = true;
            psi.EnvironmentVariables["MONO_IOMAP"] = "all";
            using (Process p = Process.Start(psi))
            {
                p.StandardInput.Write(args);
                p.StandardInput.Close();
                string output = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                return output.Trim();
            }
        }

        /// <summary>A local port with nothing listening on it: the "unreachable server".</summary>
        internal static int ClosedPort()
        {
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        internal static string NewDir()
        {
            string dir = Path.Combine(Path.GetTempPath(), "ssdc-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        [Fact]
        public void VersionAndEncryptTokens()
        {
            Assert.Equal("1.101", Run("ssdc.exe", "-v"));
            Assert.Equal("Secr3t pwd", EncryptionUtil.DecryptFIPS(Run("ssdc.exe", "-encrypt2 \"Secr3t pwd\"")));
            Assert.Equal("Secr3t", EncryptionUtil.Decrypt(Run("ssdc.exe", "-enc Secr3t")));
        }

        /// <summary>The SQL Server stand-in with sample-server.json (login sa, password "Secr3t pw"), its version text and product version changed where given.</summary>
        internal static SqlServerStandIn StandIn(string version = null, string productVersion = null)
        {
            JsonObject server = JsonNode.Parse(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "sample-server.json"))).AsObject();
            if (version != null) server["version"] = version;
            if (productVersion != null) server["productVersion"] = productVersion;
            return new SqlServerStandIn("sa", "Secr3t pw", server.ToJsonString());
        }

        [Fact]
        public void ConnectionTestAgainstStandIn()
        {
            string dir = NewDir();
            Func<SqlServerStandIn, string, string> test = (server, password) =>
            {
                Run("ssdc.exe", "-workdir " + dir + " -server 127.0.0.1 -port " + server.Port + " -user sa -epwd2 " + EncryptionUtil.EncryptFIPS(password) + " -testfile test.txt -test");
                return File.ReadAllText(Path.Combine(dir, "test.txt"));
            };
            using (SqlServerStandIn server = StandIn())
            {
                string ok = test(server, "Secr3t pw");
                Assert.StartsWith("Connection Successful.", ok);
                Assert.Contains("Microsoft SQL Server 2019", ok);

                string refused = test(server, "Secr3t");
                Assert.StartsWith("CONNECTION FAILED!", refused);
                Assert.Contains("Login failed for user 'sa'.", refused);
                Assert.Contains("User ID=sa;Password=xxxxxxxx;", refused);
                Assert.DoesNotContain("Secr3t", refused);
            }
            using (SqlServerStandIn server = StandIn("Microsoft SQL Server  2000 - 8.00.2039 (Intel X86)", "8.0.2039"))
            {
                Assert.Contains("does not support SQL Server 2000", test(server, "Secr3t pw"));
            }
            Assert.True(File.Exists(Path.Combine(dir, "sqldc-pid.txt")));
            Assert.False(Directory.Exists(Path.Combine(dir, "ddf")));
        }

        [Fact]
        public void CollectionWritesDdfOfTheServer()
        {
            string dir = NewDir(), outdir = NewDir();
            using (SqlServerStandIn server = StandIn())
            {
                Run("ssdc.exe", "-workdir " + dir + " -server 127.0.0.1 -port " + server.Port + " -user sa -epwd2 " + EncryptionUtil.EncryptFIPS("Secr3t pw")
                    + " -outbase site1-sql -outdir " + outdir + " -comment first_run");
            }
            Assert.Equal("", File.ReadAllText(Path.Combine(dir, "errorEvents.log")));
            using (ZipFile z = ZipFile.Read(Path.Combine(outdir, "site1-sql.ddf")))
            {
                MemoryStream header = new MemoryStream(), results = new MemoryStream();
                z["ddf/ddf.dat"].Extract(header);
                z["ddf/results.dat"].Extract(results);
                Assert.Contains("<comment>first_run</comment>", System.Text.Encoding.UTF8.GetString(header.ToArray()));

                NetworkAssessment.SqlServer s = (NetworkAssessment.SqlServer)Util.LoadSerializableObject(EncryptionUtil.Decrypt(results.ToArray()), typeof(NetworkAssessment.SqlServer));
                Assert.Equal("SQL01", s.Server);
                Assert.Equal(new[] { "HR", "Sales" }, s.Databases.Select(d => d.Name));
                NetworkAssessment.Database sales = s.GetDatabaseByName("Sales");
                Assert.Equal("FULL", sales.RecoveryModel);
                Assert.Equal(new[] { @"D:\Data\Sales.mdf", @"D:\Data\Sales_2.ndf", @"L:\Logs\Sales_log.ldf" }, sales.Files.Select(f => f.PhysicalName));
                Assert.Equal(new[] { "Customers", "Orders" }, sales.Tables.Select(t => t.Name));
                Assert.Equal(2, s.GetDatabaseByName("HR").RecentFullBackups.Count);
                Assert.Equal(new[] { "Weekly.Subplan_1", "Purge old orders" }, s.Jobs.Select(j => j.Name));
                Assert.Equal("Back Up Database (Full)", s.MaintenancePlans.Single().SubPlans.Single().Tasks[1].Name);
            }
        }

        [Fact]
        public void ParamFileRedirectChkpidAndZipWorkdir()
        {
            string dir = NewDir();
            File.WriteAllText(Path.Combine(dir, "params.txt"), "-consoleredirect\r\n-chkpid\r\n");
            Assert.Equal("", Run("ssdc.exe", "-workdir " + dir + " -file " + Path.Combine(dir, "params.txt")));
            Assert.Equal("Not running. PID file not found.", File.ReadAllText(Path.Combine(dir, "sqldc-stdout.txt")).Trim());

            // a live process that is not ssdc
            File.WriteAllText(Path.Combine(dir, "sqldc-pid.txt"), Process.GetCurrentProcess().Id.ToString());
            Assert.Equal("Not running. PID is a different exe.", Run("ssdc.exe", "-workdir " + dir + " -chkpid"));

            string zip = Path.Combine(NewDir(), "work.zip");
            Assert.Equal("", Run("ssdc.exe", "-workdir " + dir + " -zipworkdir " + zip));
            using (ZipFile z = ZipFile.Read(zip))
            {
                Assert.Contains(z.Entries, e => e.FileName.EndsWith("/sqldc-pid.txt"));
                Assert.Contains(z.Entries, e => e.FileName.EndsWith("/params.txt"));
            }
        }
    }
}
