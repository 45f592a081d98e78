using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Windows.Forms;
using DataCollectorGuiV2.Screens;
using DataCollectorGuiV2.Wizard;
using Xunit;

namespace DataCollectorGuiV2.Tests
{
    // The wizard itself (needs a display: run under xvfb-run), driven through its public members.
    public class GuiTests
    {
        static T Find<T>(Control parent) where T : Control
        {
            foreach (Control c in parent.Controls)
            {
                if (c is T) return (T)c;
                T inner = Find<T>(c);
                if (inner != null) return inner;
            }
            return null;
        }

        [Fact]
        public void Wizard_goes_from_the_scan_type_to_the_screens_of_the_chosen_collectors()
        {
            using (MainForm form = new MainForm(CollectionType.COLLECTION_TYPE_NORMAL))
            {
                WizardEngine engine = Find<ScanTypeScreen>(form).wizardEngine;
                Assert.IsType<ScanTypeScreen>(engine.CurrentScreen);

                WizardData.ndfChecked = false; WizardData.cdfChecked = true; WizardData.sdfChecked = false; WizardData.sdfNetChecked = false;
                engine.LoadSettings();
                form.SimulateNext();
                Assert.IsType<FileScannerScreen>(engine.CurrentScreen);

                form.SimulateNext();
                Assert.IsType<RunScreen>(engine.CurrentScreen);
                Assert.Equal("Start", Find<RunScreen>(form).FindForm().Controls.Find("nextButton", true).Single().Text);

                form.SimulateBack();
                form.SimulateBack();
                WizardData.ndfChecked = true;
                engine.LoadSettings();
                form.SimulateNext();
                Assert.IsType<ScanOptionsScreen>(engine.CurrentScreen);
            }
        }

        [Fact]
        public void Active_directory_screen_wants_a_domain_user_password_and_controller()
        {
            using (MainForm form = new MainForm(CollectionType.COLLECTION_TYPE_NORMAL))
            {
                ActiveDirectoryScreen screen = Find<ActiveDirectoryScreen>(form);
                screen.LoadSettings(new List<string>() { "-credsuser", "admin", "-credspwd", "pwd", "-addc", "dc1" });
                Assert.False(screen.ValidateControls(false));
                screen.LoadSettings(new List<string>() { "-credsuser", "CORP\\admin", "-credspwd", "", "-addc", "dc1" });
                Assert.False(screen.ValidateControls(false));
                screen.LoadSettings(new List<string>() { "-credsuser", "CORP\\admin", "-credspwd", "pwd", "-addc", "dc1" });
                Assert.True(screen.ValidateControls(false));
                screen.LoadSettings(new List<string>() { "-credsuser", "", "-addc", "" });
                Assert.True(screen.ValidateControls(false));
            }
        }
    
        [Fact] // J038.10: the Active Directory screen signs in to the domain controller stand-in and lists its domain and OUs
        public void Active_directory_screen_lists_the_domain_and_its_ous_for_the_local_domains_screen()
        {
            using (var dc = new DomainController.LdapStandIn(new DomainController.DirectoryData(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "sample-domain.ldif"))))
            using (MainForm form = new MainForm(CollectionType.COLLECTION_TYPE_NORMAL))
            {
                ActiveDirectoryScreen screen = Find<ActiveDirectoryScreen>(form);
                screen.LoadSettings(new List<string>() { "-credsuser", "CORP\\Administrator", "-credspwd", "Adm1n!pass", "-addc", dc.Address });
                Assert.True(screen.ValidateControls(true));
                Assert.Equal("corp.example.com", screen.domainList.Single().domainName);
                Assert.Contains("Workstations/Laptops", screen.domainList[0].ouList);
                screen.OnFinish();
                LocalDomainsScreen local = Find<LocalDomainsScreen>(form);
                local.OnShow();
                Assert.True(local.ValidateControls());
                Assert.Equal(new[] { "corp.example.com" }, local.selectedDomains);
            }
        }

        [Fact]
        public void Wizard_runs_the_chosen_collectors_and_bundles_their_files()
        {
            string dir = Path.Combine(Path.GetTempPath(), "dcg2-" + Guid.NewGuid().ToString("N"));
            string outdir = Path.Combine(dir, "out");
            Directory.CreateDirectory(outdir);
            Environment.SetEnvironmentVariable("SDC_PORT_SERVER", "127.0.0.1");
            // the collectors work in the program's folder, which holds the security collector's blank database
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "blank-sdf-database.s3db"), Path.Combine(dir, "blank-sdf-database.s3db"));
            using (MainForm form = new MainForm(CollectionType.COLLECTION_TYPE_NORMAL))
            {
                WizardEngine engine = Find<ScanTypeScreen>(form).wizardEngine;
                WizardData.cwd = dir;
                WizardData.outdir = outdir;
                WizardData.outbase = "gui1";
                WizardData.ndfChecked = true; WizardData.cdfChecked = true; WizardData.sdfChecked = true; WizardData.sdfNetChecked = false;
                WizardData.ipRanges = new List<string>() { "127.0.0.1-127.0.0.2" };
                WizardData.externalDomains = new List<string>() { "example.com" };
                WizardData.credsUser = ""; WizardData.isActiveDirectory = false;
                WizardData.skipWhoIs = true;
                WizardData.skipInternet = true;
                WizardData.skipSpeedChecks = true;
                WizardData.skipSdfPorts = true;
                WizardData.skipSdfUrls = true;
                engine.LoadSettings();
                form.SimulateNext();
                for (int i = 0; i < 12 && !(engine.CurrentScreen is RunScreen); i++) form.SimulateNext();
                Assert.IsType<RunScreen>(engine.CurrentScreen);
                form.SimulateNext();

                DateTime end = DateTime.Now.AddMinutes(3);
                while (!(engine.CurrentScreen is FinishScreen) && DateTime.Now < end)
                {
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(100);
                }
                Assert.IsType<FinishScreen>(engine.CurrentScreen);
            }
            // the network result is bundled from the output folder, not left in the work folder
            string local = MainForm.GetLocalName();
            using (ZipArchive z = ZipFile.OpenRead(Path.Combine(outdir, "gui1.zip")))
                Assert.Equal(new[] { local + ".cdf", local + ".ldf", local + ".sdf", "gui1.ndf", "scan-date.txt" }.OrderBy(n => n, StringComparer.Ordinal),
                    z.Entries.Select(e => e.Name).OrderBy(n => n, StringComparer.Ordinal));
            Assert.Equal(new[] { "gui1.zip" }, Directory.GetFiles(outdir).Select(Path.GetFileName));
        }

        // The analyzer's push-deploy check over WMI and ADMIN$ (under Mono \\127.0.0.23\admin$ is the folder
        // /127.0.0.23/admin$): a host WMI answers, whose share takes the test file and holds the .NET compiler,
        // counts as successful; one WMI doesn't reach fails. The SQL Server section ends with what the
        // enumeration found.
        [Fact]
        public void Analyzer_counts_the_computers_the_collector_can_be_pushed_to()
        {
            string dir = Path.Combine(Path.GetTempPath(), "dcg2-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            File.WriteAllText(Path.Combine(dir, "hosts.json"), @"{ ""127.0.0.23"": { ""root\\cimv2"": { ""Win32_OperatingSystem"": [ { ""Caption"": ""Windows 10 Pro"" } ] } } }");
            Environment.SetEnvironmentVariable("WMI_HOSTS_FILE", Path.Combine(dir, "hosts.json"));
            string share = Path.Combine(Path.GetPathRoot(dir), "127.0.0.23");
            bool shareWasThere = Directory.Exists(share);
            string framework = Path.Combine(share, "admin$", "Microsoft.NET", "Framework", "v4.0.30319");
            Directory.CreateDirectory(framework);
            File.WriteAllText(Path.Combine(framework, "csc.exe"), "");
            try
            {
                using (DataCollectorGuiV2.Analyzer.AnalyzerForm form = new DataCollectorGuiV2.Analyzer.AnalyzerForm("Analyzer", null,
                    new List<string>() { "-ipranges 127.0.0.23-127.0.0.24", "-threads 2" }))
                {
                    form.Show();
                    Func<string, Control> find = name => form.Controls.Find(name, true).Single();
                    DateTime end = DateTime.Now.AddMinutes(2);
                    while ((find("pushFailLabel").Text != "1" || !find("pushPanel").Visible || !find("sqlPanel").Visible) && DateTime.Now < end)
                    {
                        Application.DoEvents();
                        System.Threading.Thread.Sleep(100);
                    }
                    Assert.Equal(new[] { "2", "1", "1" }, new[] { "totalIpsPushLabel", "pushSuccessLabel", "pushFailLabel" }.Select(n => find(n).Text));
                    Assert.True(find("sqlPanel").Visible);
                    form.Close();
                }
                Assert.False(Directory.Exists(Path.Combine(share, "admin$", "NetworkDetectivePushTest")));
            }
            finally
            {
                Environment.SetEnvironmentVariable("WMI_HOSTS_FILE", null);
                if (!shareWasThere) Directory.Delete(share, true);
            }
        }

        [Fact]
        public void Results_summary_reads_a_network_collector_bundle()
        {
            string dir = Path.Combine(Path.GetTempPath(), "dcg2-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            NetworkDetective.SQLiteOutput db = new NetworkDetective.SQLiteOutput(Path.Combine(dir, "scan.s3db"));
            db.ObjectToDatabase("computers", new { name = "pc1", domain = "CORP", wmiWorks = true, ipAddresses = "10.0.0.5" });
            db.ObjectToDatabase("computers", new { name = "pc2", domain = "", wmiWorks = false, ipAddresses = "10.0.0.6" });
            File.WriteAllText(Path.Combine(dir, "ndc.log"), "log");
            using (ZipArchive z = ZipFile.Open(Path.Combine(dir, "scan.ndf"), ZipArchiveMode.Create))
            {
                z.CreateEntryFromFile(Path.Combine(dir, "scan.s3db"), "scan.s3db");
                z.CreateEntryFromFile(Path.Combine(dir, "ndc.log"), "ndc.log");
            }
            using (DataCollectorGuiV2.ResultSummary.ResultsSummaryForm form = new DataCollectorGuiV2.ResultSummary.ResultsSummaryForm())
            {
                string err = "";
                form.LoadNdf(Path.Combine(dir, "scan.ndf"), ref err);
                Assert.Equal("", err);
                DataGridView dgv = (DataGridView)form.Controls.Find("dgv", true).Single();
                Assert.Equal(new[] { "PC1|CORP|no|yes|no", "PC2||no|no|no" }, dgv.Rows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow)
                    .Select(r => string.Join("|", r.Cells.Cast<DataGridViewCell>().Take(5).Select(c => Convert.ToString(c.Value)))).OrderBy(x => x));
            }
        }
}
}
