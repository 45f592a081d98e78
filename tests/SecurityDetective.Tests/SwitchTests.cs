using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using Xunit;

namespace SecurityDetective.Tests
{
    public class SwitchTests
    {
        private const string Sd = "/Root/SecurityDetective/";

        [Fact]
        public void Version_and_pid_check()
        {
            Assert.Equal(NetworkDetective.Version.version, Sddc.Run("-v").Trim());

            string dir = Sddc.NewDir();
            Assert.Equal("Not running. PID file not found.", Sddc.Run("-chkpid", "-workdir", dir).Trim());
            File.WriteAllText(Path.Combine(dir, "sdc-pid.txt"), "" + System.Diagnostics.Process.GetCurrentProcess().Id);
            Assert.Equal("Not running. PID is a different exe.", Sddc.Run("-chkpid", "-workdir", dir).Trim());
        }

        [Fact]
        public void Os_comes_over_wmi_from_the_host_description()
        {
            string dir = Sddc.NewDir(), hosts = Path.Combine(dir, "hosts.json");
            File.WriteAllText(hosts, @"{ ""localhost"": { ""root\\cimv2"": { ""Win32_OperatingSystem"": [ { ""Caption"": ""Microsoft Windows 11 Pro "" } ] } } }");
            System.Environment.SetEnvironmentVariable("WMI_HOSTS_FILE", hosts);
            try { Sddc.Run("-screensaver", "-workdir", dir, "-sdfbase", "o", "-nozip"); }
            finally { System.Environment.SetEnvironmentVariable("WMI_HOSTS_FILE", null); }

            Assert.Equal("Microsoft Windows 11 Pro", Sddc.Text(Sddc.ReadSdf(Path.Combine(dir, "o.sdf")), Sd + "scanStats/os"));
        }

        [Fact]
        public void Wifi_and_usb_read_what_the_windows_folder_holds()
        {
            string dir = Sddc.NewDir(), windir = Sddc.NewDir();
            Directory.CreateDirectory(Path.Combine(windir, "system32"));
            Directory.CreateDirectory(Path.Combine(windir, "inf"));
            File.WriteAllText(Path.Combine(windir, "system32", "wlanapi.dll"), "");
            File.WriteAllText(Path.Combine(windir, "inf", "usbstor.inf"), "");
            Sddc.RunWithWindir(windir, "-wifi", "-usb", "-workdir", dir, "-sdfbase", "w", "-nozip");

            XmlDocument sdf = Sddc.ReadSdf(Path.Combine(dir, "w.sdf"));
            Assert.Equal("yes", Sddc.Text(sdf, Sd + "run-options/wifi"));
            string log = Sddc.Text(sdf, Sd + "logs/log[logName='securityDetectiveMain.log']/data");
            Assert.Contains("Wifi Ex3: System.DllNotFoundException: wlanapi.dll", log);
            Assert.Contains("Wifi Events Ex: ", log);
            Assert.False(File.Exists(Path.Combine(dir, "w.wdf")));
            Assert.Equal("True", Sddc.Text(sdf, Sd + "usb/files/file/fileExists"));
        }

        [Fact]
        public void Missing_work_folder_stops_the_run()
        {
            string dir = Path.Combine(Sddc.NewDir(), "missing");
            Assert.Equal("Workdir '" + dir + "' does not exist.", Sddc.Run("-testports", "-workdir", dir).Trim());
            Assert.False(Directory.Exists(dir));
        }

        [Fact]
        public void Nozip_copies_the_sdf_alone_and_fornda_leaves_the_ldf_open()
        {
            string dir = Sddc.NewDir(), outDir = Path.Combine(dir, "out");
            using (Servers servers = new Servers())
            {
                List<string> args = new List<string> { "-testports", "-logins", "-fornda", "-nozip", "-workdir", dir, "-sdfdir", outDir, "-sdfbase", "nz" };
                args.AddRange(servers.PortArgs);
                Sddc.Run(args.ToArray());
            }
            Assert.Equal(new[] { "nz.sdf" }, Directory.GetFiles(outDir).Select(Path.GetFileName));
            Assert.Empty(Directory.GetFiles(dir, "*.zip"));
            Assert.Equal("yes", Sddc.Text(Sddc.ReadSdf(Path.Combine(outDir, "nz.sdf")), Sd + "run-options/testports"));

            SQLiteDatabase db = new SQLiteDatabase("Data Source=" + Path.Combine(dir, "nz.ldf") + ";" + DataCollection.extraDbParamsNoPwd);
            System.Data.DataTable table = null;
            Assert.Equal("", db.GetDataTable("select name from sqlite_master", ref table));
            Assert.Equal(3, table.Rows.Count);
            db.Close();
        }

        [Fact]
        public void Skipsdf_switches_turn_every_collector_off()
        {
            string dir = Sddc.NewDir();
            Sddc.Run("-common", "-logins", "-skipsdfinternet", "-skipsdfports", "-skipsdfrsop", "-skipsdfscreensaver", "-skipsdfurls",
                "-skipsdfusb", "-skipsdfwifi", "-skipsdfldf", "-workdir", dir, "-sdfbase", "skip");
            Assert.Equal(new[] { "scan-date.txt" }, Sddc.ZipEntries(Path.Combine(dir, "skip.zip")));
            Assert.Contains("Skip Flag -skipsdfldf is enabled, turning off collection of LDF.", File.ReadAllText(Path.Combine(dir, "securityDetectiveMain.log")));
        }

        [Fact]
        public void Param_file_and_encrypted_config_set_the_run()
        {
            string dir = Sddc.NewDir();
            using (Servers servers = new Servers())
            {
                List<string> lines = new List<string> { "-sdfbase", "cfg", "-urls", servers.Url("games", "EN") + "," + servers.Url("news", "SM") };
                lines.AddRange(servers.PortArgs);
                File.WriteAllLines(Path.Combine(dir, "params.txt"), lines);
                string cfg = Path.Combine(dir, "settings.cfg");
                File.WriteAllText(cfg, Utility.EncryptionUtil.Encrypt(Utility.MyUtility.EncodeTo64("comment:from the cfg\nentertainment:false")));
                Sddc.Run("-file", "params.txt", "-cfg", cfg, "-comment", "overridden", "-nozip", "-workdir", dir);
            }
            XmlDocument sdf = Sddc.ReadSdf(Path.Combine(dir, "cfg.sdf"));
            Assert.Equal("from the cfg", Sddc.Text(sdf, Sd + "comment"));
            Assert.Equal("yes", Sddc.Text(sdf, Sd + "run-options/testports"));
            Assert.Equal(new[] { "SM" }, sdf.SelectNodes(Sd + "urls/url/category").Cast<XmlNode>().Select(n => n.InnerText));
        }

        [Fact]
        public void Run_in_process_reports_progress_for_the_guis()
        {
            string dir = Sddc.NewDir();
            using (Servers servers = new Servers())
            {
                List<string> args = new List<string> { "-testports", "-nozip", "-workdir", dir, "-sdfbase", "gui" };
                args.AddRange(servers.PortArgs);
                DataCollection.Run(args, Sddc.ExeDir);
            }
            Assert.True(DataCollection.allDone);
            Assert.Equal(3, DataCollection.portsTotal);
            Assert.Equal(3, DataCollection.portsFinished);
            Assert.True(File.Exists(Path.Combine(dir, "gui.sdf")));
        }
    }
}
