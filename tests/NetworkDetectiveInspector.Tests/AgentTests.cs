using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using ApplianceBackend;
using Ionic.Zip;
using Xunit;

namespace NetworkDetectiveInspector.Tests
{
    // The agent's programs (005 NetworkDetectiveInspector.exe, 037 RemoteDataCollector.exe) run as child processes in a
    // folder of their own, against the local back-end stand-in (stubs/ApplianceBackend).
    public abstract class AgentFolder : IDisposable
    {
        protected readonly string dir = Path.Combine(Path.GetTempPath(), "nda-" + Guid.NewGuid().ToString("N"));

        protected AgentFolder()
        {
            Directory.CreateDirectory(dir);
            foreach (string f in Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory))
            {
                string ext = Path.GetExtension(f);
                if (ext == ".exe" || ext == ".dll" || ext == ".config" || ext == ".so" || ext == ".ldif") File.Copy(f, Path.Combine(dir, Path.GetFileName(f)));
            }
        }

        public virtual void Dispose()
        {
            try { Directory.Delete(dir, true); } catch { }
        }

        protected void Config(BackendServer server, string deviceId, string more = "") =>
            File.WriteAllText(Path.Combine(dir, "main.cfg"), "deviceid=" + deviceId + "\nbackendurl=" + server.Endpoint + "\ntaskpollsecs=1\n" + more);

        protected Process Start(string file, string args, Dictionary<string, string> env = null)
        {
            var psi = new ProcessStartInfo(file, args) { WorkingDirectory = dir, UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
            psi.EnvironmentVariables["MONO_IOMAP"] = "all";
            foreach (var kv in env ?? new Dictionary<string, string>()) psi.EnvironmentVariables[kv.Key] = kv.Value;
            return Process.Start(psi);
        }
    }

    public class AgentTests : AgentFolder
    {

        private string Run(string exe, string args)
        {
            using (Process p = Start("mono", exe + " " + args))
            {
                string output = p.StandardOutput.ReadToEnd();
                p.WaitForExit(60000);
                return output;
            }
        }

        [Fact]
        public void Switches_Version_GetDomains_Install_TestProxy()
        {
            Assert.Equal("2026.10.23.01", Run("NetworkDetectiveInspector.exe", "-v").Trim());
            // -getdomains (005 and 037) lists the domains and OUs of the domain controller stand-in (sample-domain.ldif)
            using (var dc = new DomainController.LdapStandIn(new DomainController.DirectoryData(Path.Combine(dir, "sample-domain.ldif"))))
            {
                Assert.Contains("corp.example.com" + Environment.NewLine + "   Builtin", Run("NetworkDetectiveInspector.exe", "-getdomains -u \"CORP\\Administrator\" -p Adm1n!pass -d " + dc.Address));
                Assert.Contains("   Workstations/Laptops", Run("RemoteDataCollector.exe", "-getdomains -u Administrator@corp.example.com -p Adm1n!pass -d " + dc.Address));
                Assert.Equal("Error: Invalid Credentials", Run("NetworkDetectiveInspector.exe", "-getdomains -u \"CORP\\Administrator\" -p wrong -d " + dc.Address).Trim());
            }
            Assert.Contains("No proxy settings found.", Run("NetworkDetectiveInspector.exe", "-testproxy"));

            // The service manager is Windows only: the failure lands where Main puts it.
            Run("NetworkDetectiveInspector.exe", "-install");
            Assert.Contains("Exception", File.ReadAllText(Path.Combine(dir, "serviceExceptionError.txt")));
            Run("NetworkDetectiveInspector.exe", "-v");
            Assert.False(File.Exists(Path.Combine(dir, "serviceExceptionError.txt")));
        }

        [Fact]
        public void TestBackend_ReportsEachCheck()
        {
            using var server = new BackendServer().Start();
            Config(server, "DEV1");
            string output = Run("NetworkDetectiveInspector.exe", "-testbackend");
            Assert.Contains("Web service " + server.Endpoint + "fmit_na_ws.asmx: OK", output);
            Assert.Contains("Requestor IP: 127.0.0.1", output);
            server.Dispose();
            Assert.Contains("FAILED", Run("NetworkDetectiveInspector.exe", "-testbackend"));
        }

        [Fact]
        public void Service_RunsCommandsFromTheBackEnd_AndAuditsThem()
        {
            using var server = new BackendServer().Start();
            server.AvailableVersion = "2026.10.23.01";
            Config(server, "DEV1");
            int id = 100;
            foreach (var p in new[] { "opcode=info", "opcode=healthcheck", "opcode=setautoupdate|enabled=true", "opcode=listfinishedscans",
                                      "opcode=maintenance|task=list", "opcode=maintenance|task=clearall", "opcode=nosuchthing",
                                      "opcode=getlogs", "opcode=getallscansandforms|sitename=SiteB" })
            {
                server.AddTask(new BackendTask { Id = ++id, Name = "cmd", Parameters = p.Split('|').ToDictionary(s => s.Split('=')[0], s => s.Split('=')[1]) });
            }

            // a finished scan in the agent's tmp\sqldc and a site's current scan, found through the agent's relative Windows paths
            Directory.CreateDirectory(Path.Combine(dir, "tmp", "sqldc"));
            File.WriteAllText(Path.Combine(dir, "tmp", "sqldc", "sqlscan-9.zip"), "zip");
            Directory.CreateDirectory(Path.Combine(dir, "repository", "SiteB", "scans", "current"));
            File.WriteAllText(Path.Combine(dir, "repository", "SiteB", "scans", "current", "scan.ndf"), "ndf");
            Directory.CreateDirectory(Path.Combine(dir, "c:", "rfshare")); // the appliance host's share, c:\rfshare under Mono
            Process agent = Start("mono-service", "--no-daemon -l:" + Path.Combine(dir, "agent.lock") + " NetworkDetectiveInspector.exe");
            Dictionary<int, string> results = new Dictionary<int, string>();
            try
            {
                for (int i = 101; i <= id; i++)
                {
                    Call c = server.WaitFor(x => x.Method == "SetInternalScan" && x.Parameters["scan"].Value.StartsWith("" + i) && !results.ContainsKey(i), 60000);
                    Assert.NotNull(c);
                    var scan = c.Parameters["scan"];
                    string bin = scan.Element(BackendServer.Ns + "BinaryResults")?.Value ?? "";
                    results[i] = Encoding.UTF8.GetString(Convert.FromBase64String(bin));
                    Assert.Equal("DEV1", c.Get("deviceId"));
                }
            }
            finally
            {
                agent.Kill();
                agent.WaitForExit(10000);
            }

            Assert.Contains("Appliance Version: 2026.10.23.01", results[101]);
            Assert.Contains("Up-to-date: True", results[101]);
            Assert.Contains("Device ID: DEV1", results[102]);
            Assert.StartsWith("9 | SQL Server Collection (DDF) | 3 | ", results[104]);
            Assert.Contains("Auto Update Enabled: true", results[103]);
            Assert.Equal("true", File.ReadAllText(Path.Combine(dir, "auto-update.txt")));
            Assert.Equal("", results[105]); // the listing went up as a bundle instead
            Call put = server.Calls.Single(c => c.Method == "PutScan" && c.Get("id") == "105");
            using (var zip = ZipFile.Read(new MemoryStream(put.GetBytes("contents"))))
                Assert.NotEmpty(zip.Entries);
            Assert.Contains("Report Configs Cleared: 0", results[106]);
            Assert.Equal("Error: Unknown opcode: nosuchthing", results[107]);
            Assert.Equal("Logs uploaded.", results[108]);
            using (var zip = ZipFile.Read(new MemoryStream(server.Calls.Single(c => c.Method == "PutLog").GetBytes("contents"))))
                Assert.Contains(zip.Entries, e => e.FileName.StartsWith("tmp/getlogs-") && e.FileName.EndsWith("/log/getdiag.txt"));
            using (var zip = ZipFile.Read(new MemoryStream(server.Calls.Single(c => c.Method == "PutScan" && c.Get("id") == "109").GetBytes("contents"))))
                Assert.Contains(zip.Entries, e => e.FileName == "current/scan.ndf");
            Assert.Contains(server.Calls, c => c.Method == "SaveOrangeParameters" && c.Parameters["parameters"].Value.Contains("LAST_SEEN_UTC"));

            string audit = Path.Combine(dir, "audit-107.txt");
            Run("NetworkDetectiveInspector.exe", "-id2file -id 107 -file " + audit);
            Assert.Contains("nosuchthing", File.ReadAllText(audit));
            Assert.Contains("Finished (UTC): 2", File.ReadAllText(audit));
        }

        [Fact] // J005.39: usertask (getinfo, setpwd) against the domain controller stand-in (sample-domain.ldif)
        public void UserTask_ChecksSignIns_AndSetsPasswords()
        {
            using var server = new BackendServer().Start();
            using var dc = new DomainController.LdapStandIn(new DomainController.DirectoryData(Path.Combine(dir, "sample-domain.ldif")));
            Config(server, "DEV1");
            string d = " -dc " + dc.Address;
            server.AddTask(new BackendTask { Id = 401, Name = "cmd", Parameters = { ["opcode"] = "usertask", ["flags"] = Utility.EncryptionUtil.Encrypt(string.Join("|",
                "-task getinfo -uid u1 -user CORP\\bob -userpwd B0b!secret" + d,
                "-task getinfo -uid u2 -user CORP\\bob -userpwd wrong" + d,
                "-task setpwd -uid u3 -user bob -adminuser CORP\\Administrator -adminpwd Adm1n!pass -newpwd Res3t!pwd" + d,
                "-task setpwd -uid u4 -user CORP\\bob -userpwd Res3t!pwd -newpwd Own!pwd9" + d,
                "-task getinfo -uid u5 -user bob@corp.example.com -userpwd Own!pwd9" + d,
                "-task getinfo -uid u6 -user CORP\\nobody -adminuser CORP\\Administrator -adminpwd Adm1n!pass" + d,
                "-task unlock -uid u7 -user bob" + d)) } });
            Process agent = Start("mono-service", "--no-daemon -l:" + Path.Combine(dir, "agent.lock") + " NetworkDetectiveInspector.exe");
            Call c;
            try
            {
                c = server.WaitFor(x => x.Method == "SetInternalScan", 60000);
            }
            finally
            {
                agent.Kill();
                agent.WaitForExit(10000);
            }
            string result = Encoding.UTF8.GetString(Convert.FromBase64String(c.Parameters["scan"].Element(BackendServer.Ns + "BinaryResults").Value));
            var data = (Newtonsoft.Json.Linq.JArray)Newtonsoft.Json.Linq.JObject.Parse(result.Substring(0, result.LastIndexOf('}') + 1))["data"];
            Assert.Equal(new[] { "Successful", "Failed", "Successful", "Successful", "Successful", "Failed", "Failed" },
                data.Select(x => (string)x["attributes"]["ad_response_status"]));
            Assert.Equal(new[] { "", "Invalid credentials.", "", "", "", "Failed to find user.", "Invalid task for usertask command." },
                data.Select(x => (string)x["attributes"]["error_message"]));
        }

        [Fact]
        public void Info_ReadsTheApplianceOverWmi_FromTheHostDescription()
        {
            using var server = new BackendServer().Start();
            Config(server, "DEV1");
            server.AddTask(new BackendTask { Id = 301, Name = "cmd", Parameters = { ["opcode"] = "info" } });
            File.WriteAllText(Path.Combine(dir, "hosts.json"), @"{ ""."": { ""root\\cimv2"": {
                ""Win32_ComputerSystem"": [ { ""Model"": ""Virtual Machine"" } ],
                ""Win32_Processor"": [ { ""Name"": ""AMD EPYC 7B13 "", ""NumberOfCores"": 4, ""NumberOfLogicalProcessors"": 8 } ] } } }");

            Environment.SetEnvironmentVariable("WMI_HOSTS_FILE", Path.Combine(dir, "hosts.json"));
            Process agent = Start("mono-service", "--no-daemon -l:" + Path.Combine(dir, "agent.lock") + " NetworkDetectiveInspector.exe");
            Environment.SetEnvironmentVariable("WMI_HOSTS_FILE", null);
            Call c;
            try
            {
                c = server.WaitFor(x => x.Method == "SetInternalScan", 60000);
            }
            finally
            {
                agent.Kill();
                agent.WaitForExit(10000);
            }
            string info = Encoding.UTF8.GetString(Convert.FromBase64String(c.Parameters["scan"].Element(BackendServer.Ns + "BinaryResults").Value));
            Assert.Contains("Appliance Type: Virtual", info);
            Assert.Contains("CPU Info: 1 x AMD EPYC 7B13 (4 cores; 8 logical)", info);
        }

        [Fact]
        public void RemoteDataCollector_Registers_RunsCommands_AndUnregisters()
        {
            using var server = new BackendServer().Start();
            server.RegistrationCodes.Add("CODE1");
            Config(server, "");
            server.AddTask(new BackendTask { Id = 5, Name = "cmd", Parameters = { ["opcode"] = "getnotifications" } });

            Process agent = Start("mono-service", "--no-daemon -l:" + Path.Combine(dir, "rdc.lock") + " RemoteDataCollector.exe -regcode CODE1");
            Call result;
            try
            {
                result = server.WaitFor(x => x.Method == "SetInternalScan", 60000);
            }
            finally
            {
                agent.Kill();
                agent.WaitForExit(10000);
            }
            Assert.Contains("This device type does not support get notifications.", Encoding.UTF8.GetString(Convert.FromBase64String(result.Parameters["scan"].Element(BackendServer.Ns + "BinaryResults").Value)));
            string deviceId = File.ReadAllLines(Path.Combine(dir, "main.cfg")).Single(l => l.StartsWith("deviceid=") && l.Length > 9).Substring(9);
            Assert.Equal(deviceId, result.Get("deviceId"));
            Assert.Equal("CODE1", server.Calls.Single(c => c.Method == "AddOrangeId").Get("registrationCode"));

            Assert.Contains("Device unregistered successfully.", Run("RemoteDataCollector.exe", "-unregister"));
            Assert.Equal(deviceId, server.Calls.Single(c => c.Method == "RemoveOrangeId").Get("deviceId"));
        }
    }
}
