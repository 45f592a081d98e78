using System;
using System.Data.SQLite;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using Xunit;

namespace NetworkDetective.Tests
{
    // Runs the collector programs as a user does, each in its own process, and reads what they write.
    public class ProgramTests
    {
        static readonly string ExeDir = AppDomain.CurrentDomain.BaseDirectory;

        internal static string Run(string exe, params string[] args)
        {
            // Under Mono a run's socket connects now and then stall with the runtime spinning, or the runtime dies at
            // once under load; such a run is started once more.
            for (int attempt = 1; ; attempt++)
            {
                ProcessStartInfo psi = new ProcessStartInfo("mono", "\"" + Path.Combine(ExeDir, exe) + "\" " + string.Join(" ", args.Select(a => "\"" + a + "\"")));
                psi.UseShellExecute = false;
                psi.RedirectStandardOutput = true;
                psi.RedirectStandardError = true;
                psi.EnvironmentVariables["MONO_IOMAP"] = "all";
                using (Process p = Process.Start(psi))
                {
                    var output = p.StandardOutput.ReadToEndAsync();
                    var errors = p.StandardError.ReadToEndAsync();
                    bool exited = p.WaitForExit(120000);
                    if (!exited) p.Kill();
                    if ((!exited || p.ExitCode != 0) && attempt < 2) continue;
                    Assert.True(exited);
                    Assert.True(p.ExitCode == 0, "exit code " + p.ExitCode + ": " + errors.Result);
                    return output.Result;
                }
            }
        }

        static string NewDir()
        {
            string dir = Path.Combine(Path.GetTempPath(), "ndtest-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        // Extracts the database of a .cdf/.ndf and returns the first value of the query.
        static object QueryResult(string zip, string query)
        {
            string dir = NewDir();
            ZipFile.ExtractToDirectory(zip, dir);
            return Query(Directory.GetFiles(dir, "*.s3db").Single(), query);
        }

        internal static object Query(string db, string query)
        {
            using (SQLiteConnection conn = new SQLiteConnection("Data Source=" + db + ";Pooling=False;"))
            {
                conn.Open();
                using (SQLiteCommand cmd = new SQLiteCommand(query, conn)) return cmd.ExecuteScalar();
            }
        }

        [Theory]
        [InlineData("gdprdc.exe")]
        [InlineData("pcidc.exe")]
        [InlineData("hipaadc.exe")]
        public void Version_switch_prints_the_version(string exe)
        {
            Assert.Equal(NetworkDetective.Version.version, Run(exe, "-v").Trim());
            Assert.Equal("version: " + NetworkDetective.Version.version, Run(exe, "-vf").Trim());
        }

        [Fact]
        public void Local_run_writes_the_computer_into_the_cdf_and_the_scan_date()
        {
            string dir = NewDir();
            Run("nddc.exe", "-local", "-silent", "-hipaa", "-workdir", dir, "-outbase", "pc1", "-comment", "first run");

            string cdf = Path.Combine(dir, "pc1.cdf");
            Assert.True(File.Exists(cdf));
            Assert.True(DateTime.TryParse(File.ReadAllText(Path.Combine(dir, "scan-date.txt")), out _));
            Assert.False(File.Exists(Path.Combine(dir, "pc1.s3db")));
            Assert.Equal("True", QueryResult(cdf, "SELECT cdfRun FROM computers WHERE name = '" + Environment.MachineName + "'"));
            Assert.Equal("cdf,hipaa", QueryResult(cdf, "SELECT value FROM collectionDetails WHERE property = 'scanType'"));
            Assert.Equal("first run", QueryResult(cdf, "SELECT value FROM collectionDetails WHERE property = 'comment'"));
        }

        [Fact]
        public void Local_run_reads_the_computer_over_wmi_from_the_host_description()
        {
            string dir = NewDir(), hosts = Path.Combine(dir, "hosts.json");
            File.WriteAllText(hosts, @"{ ""."": { ""root\\cimv2"": {
                ""Win32_OperatingSystem"": [ { ""Caption"": ""Microsoft Windows 10 Pro "", ""Version"": ""10.0.19045"" } ],
                ""Win32_Processor"": [ { ""Name"": ""Intel(R) Core(TM) i5-8250U CPU @ 1.60GHz"" } ],
                ""Win32_ComputerSystem"": [], ""Win32_BIOS"": [], ""Win32_TimeZone"": [] } } }");
            Environment.SetEnvironmentVariable("WMI_HOSTS_FILE", hosts);
            try { Run("nddc.exe", "-local", "-silent", "-workdir", dir, "-outbase", "pc2"); }
            finally { Environment.SetEnvironmentVariable("WMI_HOSTS_FILE", null); }

            string cdf = Path.Combine(dir, "pc2.cdf");
            Assert.Equal("True|Microsoft Windows 10 Pro|10.0.19045|Intel(R) Core(TM) i5-8250U CPU @ 1.60GHz",
                QueryResult(cdf, "SELECT wmiWorks || '|' || os || '|' || osVersion || '|' || processorName FROM computers"));
        }

        [Fact]
        public void Network_run_collects_the_hosts_of_the_ranges_with_their_domains_into_the_ndf_and_hides_the_password()
        {
            // This computer is scanned with the run's credentials too; 127.0.0.2 is in a workgroup, 127.0.0.3 gives no WMI.
            string dir = NewDir(), hosts = Path.Combine(dir, "hosts.json");
            string rest = @"""Win32_OperatingSystem"": [], ""Win32_BIOS"": [], ""Win32_Processor"": [], ""Win32_TimeZone"": [] } }";
            File.WriteAllText(hosts, @"{ ""."": { ""root\\cimv2"": { ""Win32_ComputerSystem"": [ { ""Domain"": ""corp.local"", ""Workgroup"": """" } ], " + rest +
                @", ""127.0.0.2"": { ""root\\cimv2"": { ""Win32_ComputerSystem"": [ { ""Domain"": ""WORKGROUP"", ""Workgroup"": ""WORKGROUP"" } ], " + rest + " }");
            Environment.SetEnvironmentVariable("WMI_HOSTS_FILE", hosts);
            try
            {
                Run("nddc.exe", "-silent", "-workdir", dir, "-outbase", "site1", "-ipranges", "127.0.0.1-127.0.0.3", "-skipinternet",
                    "-credsuser", "CORP\\admin", "-credspwd", "secret", "-skipad");
            }
            finally { Environment.SetEnvironmentVariable("WMI_HOSTS_FILE", null); }

            string ndf = Path.Combine(dir, "site1.ndf");
            Assert.True(File.Exists(Path.Combine(dir, "site1.s3db")));
            Assert.Equal("127.0.0.1 True corp.local False|127.0.0.2 True WORKGROUP True|127.0.0.3 False -1", QueryResult(ndf,
                "SELECT group_concat(c.name || ' ' || c.wmiWorks || ' ' || ifnull(d.name || ' ' || d.isWorkgroup, c.domainId), '|') " +
                "FROM (SELECT * FROM computers ORDER BY name) AS c LEFT JOIN domains AS d ON d.id = c.domainId"));
            string args = (string)QueryResult(ndf, "SELECT value FROM collectionDetails WHERE property = 'args'");
            Assert.DoesNotContain("secret", args);
            Assert.Contains("-credspwd *", args);
        }

        [Fact]
        public void Prescan_with_no_domain_ends_at_once_with_its_database()
        {
            string dir = NewDir();
            Stopwatch watch = Stopwatch.StartNew();
            Run("nddc.exe", "-silent", "-workdir", dir, "-prescan");

            Assert.True(watch.Elapsed.TotalSeconds < 60, watch.Elapsed.ToString());
            Assert.True(File.Exists(Path.Combine(dir, "prescan.s3db")));
            Assert.Contains("ad_computers: 0", File.ReadAllText(Path.Combine(dir, "prescan.txt")));
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void Local_hipaa_run_scans_the_user_profile_for_mail_files_with_either_scanner(bool oldScanner)
        {
            string dir = NewDir(), home = Path.Combine(NewDir(), "bob");
            Directory.CreateDirectory(Path.Combine(home, "Mail"));
            File.WriteAllText(Path.Combine(home, "Mail", "inbox.pst"), "x");
            string previous = Environment.GetEnvironmentVariable("HOME");
            Environment.SetEnvironmentVariable("HOME", home);
            string[] args = { "-local", "-silent", "-hipaa", "-workdir", dir, "-outbase", "pc3" };
            try { Run("nddc.exe", oldScanner ? args.Concat(new[] { "-oldfilescanner" }).ToArray() : args); }
            finally { Environment.SetEnvironmentVariable("HOME", previous); }

            Assert.Equal(Path.Combine(home, "Mail", "inbox.pst"), QueryResult(Path.Combine(dir, "pc3.cdf"), "SELECT filename FROM hipaaMailFiles"));
        }

        [Fact]
        public void Network_run_stops_when_the_work_folder_is_missing()
        {
            string missing = Path.Combine(NewDir(), "nothere");
            string output = Run("nddc.exe", "-workdir", missing, "-outbase", "x");
            Assert.Contains("does not exist", output);
            Assert.False(Directory.Exists(missing));
        }
    }
}
