using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using DataCollectorGuiV2.Analyzer.Controls.NetworkComputers;
using DataCollectorGuiV2.Analyzer.Controls.Summary;
using DataCollectorGuiV2.Properties;
using Utility;

namespace DataCollectorGuiV2.Analyzer
{
    /// <summary>
    /// The pre-scan analyzer, started with the wizard's settings (the flags of a settings file): it
    /// checks every computer of the IP ranges (DNS, ping, WMI, WMI registry and remote registry,
    /// with the scan credentials) on worker threads and shows the totals on the summary tab.
    /// </summary>
    public class AnalyzerForm : Form
    {
        public static bool pingable = true;
        public static int pingTimeoutMs = 1000;
        public static int wmiTimeoutSecs = 20;
        public static Dictionary<string, string> wmiCreds = new Dictionary<string, string>();

        public bool skipExitQuestion = true;

        List<string> settings;
        TabControl tabs = new TabControl();
        SummaryControl summaryControl;
        NetworkComputersControl networkComputersControl = new NetworkComputersControl();
        List<NetworkWorkerThread> workers = new List<NetworkWorkerThread>();
        System.Windows.Forms.Timer refreshTimer = new System.Windows.Forms.Timer();

        public AnalyzerForm(string title, Icon icon, List<string> settingList)
        {
            settings = MyUtility.DecodeArgs(settingList);
            Text = title;
            if (icon != null) Icon = icon;
            Size = new Size(1000, 680);
            StartPosition = FormStartPosition.CenterScreen;

            summaryControl = new SummaryControl(this);
            TabPage summaryPage = new TabPage("Summary");
            summaryControl.Dock = DockStyle.Fill;
            summaryPage.Controls.Add(summaryControl);
            TabPage computersPage = new TabPage("Network Computers");
            networkComputersControl.Dock = DockStyle.Fill;
            computersPage.Controls.Add(networkComputersControl);
            tabs.TabPages.Add(summaryPage);
            tabs.TabPages.Add(computersPage);
            tabs.Dock = DockStyle.Fill;
            Controls.Add(tabs);

            refreshTimer.Interval = 1000;
            refreshTimer.Tick += (s, e) => RefreshResults();
            Shown += (s, e) => StartAnalysis();
            FormClosing += AnalyzerForm_FormClosing;
        }

        /// <summary>The analyzer started from a settings file (the run screen's pre-test saves run.ndp).</summary>
        public AnalyzerForm(string title, Icon icon, bool forCmAnalyzer, string ndpFile)
            : this(title, icon, System.IO.File.ReadAllLines(ndpFile).ToList())
        {
        }

        void StartAnalysis()
        {
            wmiCreds = new Dictionary<string, string>();
            string user = MyUtility.ArgGetString(settings, "-credsuser", "");
            string epwd = MyUtility.ArgGetString(settings, "-credsepwd2", "");
            string pwd = "";
            if (epwd != "")
            {
                try { pwd = EncryptionUtil.DecryptFIPS(epwd); } catch { }
            }
            wmiCreds[user] = pwd;
            if (user != "") wmiCreds[""] = "";

            List<string> ranges = MyUtility.ArgGetString(settings, "-ipranges", "").Split(',').Where(r => r.Trim() != "").ToList();
            NetworkComputersControl.SetComputers(NetworkDetective.DataCollection.ExpandRanges(ranges));

            string dc = MyUtility.ArgGetString(settings, "-addc", "");
            if (dc == "")
                summaryControl.UpdateAd("N/A (workgroup)", "", 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, false);
            else
            {
                summaryControl.UpdateAd("NO", "", 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, true);
                Thread adThread = new Thread(() => CheckActiveDirectory(user, pwd, dc));
                adThread.IsBackground = true;
                adThread.Start();
            }
            summaryControl.UpdateSql("", 0, false);
            summaryControl.UpdatePush("", 0, 0, 0, false);

            int threads = Math.Max(1, MyUtility.ArgGetInt(settings, "-threads", 10));
            for (int i = 0; i < threads; i++)
            {
                NetworkWorkerThread worker = new NetworkWorkerThread(i);
                worker.myThread = new Thread(worker.DoWork);
                worker.myThread.IsBackground = true;
                worker.myThread.Start();
                workers.Add(worker);
            }
            refreshTimer.Start();
            RefreshResults();
        }

        /// <summary>Signs in to the domain controller and counts the domains and OUs the collector will see.</summary>
        void CheckActiveDirectory(string user, string pwd, string dc)
        {
            string connected = "NO", error = "";
            int domains = 0, ous = 0;
            try
            {
                List<Utility.DomainController.DcDomain> list = Utility.DomainController.DcUtilities.GetDomainsAndOus(user, pwd, dc, false, true);
                domains = list.Count;
                ous = list.Sum(d => d.ouList.Count);
                if (domains > 0) connected = "YES";
                else error = "No domains were found.";
            }
            catch (Exception e)
            {
                error = e.Message;
            }
            BeginInvoke((Action)(() => summaryControl.UpdateAd(connected, error, domains, 0, 0, 0, 0, 0, ous, 0, 0, 0, 0, 0, false)));
        }

        void RefreshResults()
        {
            networkComputersControl.RefreshGrid();
            List<NetworkComputer> all = NetworkComputersControl.GetComputers();
            bool running = all.Any(c => !c.complete);
            summaryControl.UpdateNetworkComputers("", all.Count, all.Count(c => c.pingable == "yes"), all.Count(c => c.wmiAccess == "yes"),
                all.Count(c => c.wmiRegAccess == "yes" || c.rrAccess == "yes"), all.Count(c => c.complete && c.success),
                all.Count(c => c.complete && c.partial), all.Count(c => c.complete && !c.success && !c.partial), running);
            if (!running) refreshTimer.Stop();
        }

        void AnalyzerForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (!skipExitQuestion && MessageBox.Show(this, "Exit the pre-scan analyzer?", Text, MessageBoxButtons.YesNo) != DialogResult.Yes)
            {
                e.Cancel = true;
                return;
            }
            refreshTimer.Stop();
            foreach (NetworkWorkerThread worker in workers) worker.StopWork();
        }

        public static void HideAllControls(Control parent)
        {
            foreach (Control c in parent.Controls) c.Visible = false;
        }

        /// <summary>Adds a busy panel (spinner and text) that fills parent; shown while running.</summary>
        public static void AddLoadingControl(Control parent, string text, bool visible, Color backColor)
        {
            Panel panel = new Panel();
            panel.BackColor = backColor;
            panel.Dock = DockStyle.Fill;
            PictureBox spinner = new PictureBox();
            spinner.Image = Resources.ajax_loader;
            spinner.SizeMode = PictureBoxSizeMode.AutoSize;
            spinner.Location = new Point(10, 24);
            Label label = new Label();
            label.Text = text;
            label.AutoSize = true;
            label.Location = new Point(50, 32);
            panel.Controls.Add(spinner);
            panel.Controls.Add(label);
            panel.Visible = visible;
            parent.Controls.Add(panel);
        }
    }
}
