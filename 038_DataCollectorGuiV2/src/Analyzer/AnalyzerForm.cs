using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using DataCollectorGuiV2.Analyzer.Controls.NetworkComputers;
using DataCollectorGuiV2.Analyzer.Controls.PushDeploy;
using DataCollectorGuiV2.Analyzer.Controls.SqlServer;
using DataCollectorGuiV2.Analyzer.Controls.Summary;
using DataCollectorGuiV2.Properties;
using SQLiteHelper;
using Utility;

namespace DataCollectorGuiV2.Analyzer
{
    /// <summary>
    /// The pre-scan analyzer, started with the wizard's settings (the flags of a settings file): it
    /// checks every computer of the IP ranges (DNS, ping, WMI, WMI registry and remote registry,
    /// with the scan credentials), whether the collector could be pushed to it, and the SQL Servers
    /// that answer on the network, on worker threads, and shows the totals on the summary tab.
    /// </summary>
    public class AnalyzerForm : Form
    {
        public static bool pingable = true;
        public static int pingTimeoutMs = 1000;
        public static int wmiTimeoutSecs = 20;
        public static Dictionary<string, string> wmiCreds = new Dictionary<string, string>();
        /// <summary>The scan credentials the push-deploy check uses for WMI and ADMIN$.</summary>
        public static string credsUser = "";
        public static string credsPwd = "";

        /// <summary>Showing saved results (resultsDb) instead of checking; nothing opens the analyzer so yet.</summary>
        public bool viewMode = false;
        public SQLiteDatabase resultsDb;

        public bool skipExitQuestion = true;

        List<string> settings;
        TabControl tabs = new TabControl();
        SummaryControl summaryControl;
        NetworkComputersControl networkComputersControl = new NetworkComputersControl();
        PushDeployControl pushDeployControl = new PushDeployControl();
        TabPage sqlPage = new TabPage("SQL Servers");
        List<NetworkWorkerThread> workers = new List<NetworkWorkerThread>();
        List<PushDeployWorkerThread> pushWorkers = new List<PushDeployWorkerThread>();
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
            TabPage pushPage = new TabPage("Push Deploy");
            pushDeployControl.Dock = DockStyle.Fill;
            pushPage.Controls.Add(pushDeployControl);
            tabs.TabPages.Add(summaryPage);
            tabs.TabPages.Add(computersPage);
            tabs.TabPages.Add(sqlPage);
            tabs.TabPages.Add(pushPage);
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
            credsUser = user;
            credsPwd = pwd;

            List<string> ranges = MyUtility.ArgGetString(settings, "-ipranges", "").Split(',').Where(r => r.Trim() != "").ToList();
            NetworkComputersControl.SetComputers(NetworkDetective.DataCollection.ExpandRanges(ranges));
            PushDeployControl.SetComputers(NetworkDetective.DataCollection.ExpandRanges(ranges));
            // the file pushed to each computer's ADMIN$ is this program
            PushDeployControl.cwd = System.IO.Path.GetDirectoryName(typeof(AnalyzerForm).Assembly.Location);
            PushDeployControl.testFile = System.IO.Path.GetFileName(typeof(AnalyzerForm).Assembly.Location);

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
            SqlServerControl sqlServerControl = new SqlServerControl(this);
            sqlServerControl.Dock = DockStyle.Fill;
            sqlPage.Controls.Add(sqlServerControl);

            int threads = Math.Max(1, MyUtility.ArgGetInt(settings, "-threads", 10));
            for (int i = 0; i < threads; i++)
            {
                NetworkWorkerThread worker = new NetworkWorkerThread(i);
                worker.myThread = new Thread(worker.DoWork);
                worker.myThread.IsBackground = true;
                worker.myThread.Start();
                workers.Add(worker);
                PushDeployWorkerThread pushWorker = new PushDeployWorkerThread(i);
                pushWorker.myThread = new Thread(pushWorker.DoWork);
                pushWorker.myThread.IsBackground = true;
                pushWorker.myThread.Start();
                pushWorkers.Add(pushWorker);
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
            pushDeployControl.RefreshGrid();
            List<PushDeploy.PushDeployComputer> pushes = PushDeployControl.GetComputers();
            bool pushRunning = pushes.Any(c => !c.complete);
            summaryControl.UpdatePush("", pushes.Count, pushes.Count(c => c.complete && c.success), pushes.Count(c => c.complete && !c.success), pushRunning);
            if (!running && !pushRunning) refreshTimer.Stop();
        }

        /// <summary>The SQL Server tab's state: a message while it works, "" with the servers found when done.</summary>
        public void UpdateSql(string msg, int count = 0)
        {
            summaryControl.UpdateSql(msg, count, msg != "");
        }

        /// <summary>A name/value pair of the saved results.</summary>
        public void AddToDetailsTable(SQLiteDatabase db, string property, string value)
        {
            int rows = 0;
            db.InsertRow("details", new Dictionary<string, string>() { { "property", property }, { "value", value } }, ref rows);
        }

        public string GetProperty(string property)
        {
            foreach (DataRow row in GetDatabaseTable("select property, value from details").Rows)
                if (row.GetStringFromDataRow("property") == property) return row.GetStringFromDataRow("value");
            return "";
        }

        public DataTable GetDatabaseTable(string query)
        {
            DataTable table = new DataTable();
            if (resultsDb != null) resultsDb.GetDataTable(query, ref table);
            return table;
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
            foreach (PushDeployWorkerThread worker in pushWorkers) worker.StopWork();
        }

        public static void HideAllControls(Control parent)
        {
            foreach (Control c in parent.Controls) c.Visible = false;
        }

        public static void AddLoadingControl(Control parent)
        {
            AddLoadingControl(parent, "Loading...", true, Color.White);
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
