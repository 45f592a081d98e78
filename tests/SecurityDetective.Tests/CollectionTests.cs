using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using Xunit;

namespace SecurityDetective.Tests
{
    // One full run of sddc.exe -common -logins against the local servers, as the done-line asks.
    public sealed class FullRun : System.IDisposable
    {
        public readonly Servers Servers = new Servers();
        public readonly string WorkDir = Sddc.NewDir();
        public readonly string OutDir;
        public readonly XmlDocument Sdf;

        public FullRun()
        {
            OutDir = Path.Combine(WorkDir, "out");
            List<string> args = new List<string> { "-common", "-testports", "-testurls", "-logins", "-workdir", WorkDir, "-sdfdir", OutDir,
                "-sdfbase", "full", "-comment", "full run", "-abdssitekey", "site1", "-abdsscanid", "scan1", "-skipporn",
                "-urls", Servers.Url("social", "SM") + "," + Servers.Url("adult", "PN") + ",http://127.0.0.1:" + Servers.TcpClosed + "/mail|WM" };
            args.AddRange(Servers.PortArgs);
            Sddc.Run(args.ToArray());
            Sdf = Sddc.ReadSdf(Path.Combine(WorkDir, "full.sdf"));
        }

        public void Dispose() { Servers.Dispose(); }
    }

    public class CollectionTests : IClassFixture<FullRun>
    {
        private readonly FullRun run;
        private const string Sd = "/Root/SecurityDetective/";

        public CollectionTests(FullRun run) { this.run = run; }

        private string Log(string name)
        {
            return Sddc.Text(run.Sdf, Sd + "logs/log[logName='" + name + "']/data");
        }

        [Fact]
        public void Packages_sdf_ldf_and_scan_date_into_the_zip_in_sdfdir()
        {
            Assert.Equal(new[] { "full.ldf", "full.sdf", "scan-date.txt" }, Sddc.ZipEntries(Path.Combine(run.OutDir, "full.zip")));
            Assert.Equal("Completed", File.ReadAllText(Path.Combine(run.WorkDir, "sdf-status.log")));
            Assert.Equal("full run", Sddc.Text(run.Sdf, Sd + "comment"));
        }

        [Fact]
        public void Common_turns_on_its_collectors()
        {
            foreach (string option in new[] { "testports", "testurls", "policies", "screensaver", "usb", "internet" })
                Assert.Equal("yes", Sddc.Text(run.Sdf, Sd + "run-options/" + option));
        }

        [Fact]
        public void Port_test_echoes_through_open_ports_and_records_the_closed_one()
        {
            Assert.Equal("127.0.0.1", Sddc.Text(run.Sdf, Sd + "outboundPorts/externalServer"));
            Assert.Equal("" + run.Servers.TcpOpen, Sddc.Text(run.Sdf, Sd + "outboundPorts/tcpPortsConnected"));
            Assert.Equal("" + run.Servers.TcpClosed, Sddc.Text(run.Sdf, Sd + "outboundPorts/tcpPortsNotConnected"));
            Assert.Equal("" + run.Servers.Udp, Sddc.Text(run.Sdf, Sd + "outboundPorts/udpPortsConnected"));
        }

        [Fact]
        public void Url_test_reaches_allowed_sites_and_skips_or_fails_blocked_ones()
        {
            XmlNodeList urls = run.Sdf.SelectNodes(Sd + "urls/url");
            Dictionary<string, string> connected = urls.Cast<XmlNode>().ToDictionary(u => u["category"].InnerText, u => u["connected"].InnerText);
            Assert.Equal(new Dictionary<string, string> { { "SM", "True" }, { "WM", "False" } }, connected);
            Assert.Equal("yes", Sddc.Text(run.Sdf, Sd + "run-options/skipporn"));
        }

        [Fact]
        public void Wifi_is_switched_off_without_wlanapi()
        {
            Assert.Equal("no", Sddc.Text(run.Sdf, Sd + "run-options/wifi"));
            Assert.Contains("It is missing. Disabling wifi collection", Log("securityDetectiveMain.log"));
            Assert.False(File.Exists(Path.Combine(run.WorkDir, "full.wdf")));
        }

        [Fact]
        public void Policies_end_on_the_missing_windows_tools()
        {
            Assert.Equal("", Sddc.Text(run.Sdf, Sd + "policies/auditpolOutput"));
            string log = Log("securityDetectivePolicies.log");
            Assert.Contains("RunCommand Exception: auditpol.exe", log);
            Assert.Contains("RunCommand Exception: secedit.exe", log);
            Assert.Contains("RunCommand Exception: cscript.exe /nologo GetReportsForGPO.wsf \"Default Domain Policy\"", log);
            Assert.Contains("secpol.msc does not exist", log);
        }

        [Fact]
        public void Screensaver_usb_and_internet_sections_are_written()
        {
            Assert.Equal("", Sddc.Text(run.Sdf, Sd + "screensaver/screenSaverIsSecure"));
            Assert.Contains("ScreenSaverDetection (local): System.NotImplementedException", Log("securityDetectiveMain.log"));
            Assert.Equal(new[] { "False", "False" }, run.Sdf.SelectNodes(Sd + "usb/files/file/fileExists").Cast<XmlNode>().Select(n => n.InnerText));
            int flags = int.Parse(Sddc.Text(run.Sdf, Sd + "internet/connectionFlags"));
            Assert.Equal(bool.Parse(Sddc.Text(run.Sdf, Sd + "internet/isConnected")), (flags & InternetConnection.INTERNET_CONNECTION_LAN) != 0);
        }

        [Fact]
        public void Logon_database_needs_the_password()
        {
            string ldf = Path.Combine(run.WorkDir, "full.ldf");
            List<string> names = new List<string>();
            SQLiteDatabase plain = new SQLiteDatabase("Data Source=" + ldf + ";" + DataCollection.extraDbParamsNoPwd);
            Assert.Contains("not a database", plain.Open());
            plain.Close();

            SQLiteDatabase db = new SQLiteDatabase("Data Source=" + ldf + ";" + DataCollection.extraDbParams);
            Assert.Equal("", db.Open());
            Assert.Equal("", db.GetAllTableNames(ref names));
            db.Close();
            Assert.Equal(new[] { "computers", "eventlogs", "logonevents" }, names.OrderBy(n => n));
        }

        [Fact]
        public void Abds_scan_ends_on_the_missing_agent()
        {
            Assert.Equal("site1", Sddc.Text(run.Sdf, Sd + "run-options/abdsSiteKey"));
            Assert.Contains("ABDS exe is missing.", Log("abds.log"));
        }
    }
}
