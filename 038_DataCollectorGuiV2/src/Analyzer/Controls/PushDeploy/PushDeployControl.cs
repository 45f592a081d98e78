using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DataCollectorGuiV2.Analyzer.PushDeploy;
using Utility;

namespace DataCollectorGuiV2.Analyzer.Controls.PushDeploy
{
    /// <summary>
    /// The analyzer's push-deploy check: whether the collector could be pushed to each computer (DNS, WMI,
    /// a test file copied to ADMIN$, .NET 3.5 or later there). The worker threads take the next queued
    /// computer (GetNextComputer), report each step (UpdateComputer) and remove the test file again
    /// (DoCleanup); the grid shows the latest state.
    /// </summary>
    public class PushDeployControl : UserControl
    {
        /// <summary>Seconds before a finished computer may be checked again.</summary>
        public static int statusInterval = 300;
        /// <summary>The test file (in folder cwd) copied to ADMIN$\remoteWorkDir of each computer.</summary>
        public static string cwd = "";
        public static string testFile = "";
        public static string remoteWorkDir = "NetworkDetectivePushTest";

        static List<PushDeployComputer> computers = new List<PushDeployComputer>();
        static readonly object listLock = new object();
        DataGridView dgv = new DataGridView();
        Dictionary<long, DataGridViewRow> rows = new Dictionary<long, DataGridViewRow>();

        public PushDeployControl()
        {
            dgv.Dock = DockStyle.Fill;
            dgv.AllowUserToAddRows = false;
            dgv.ReadOnly = true;
            dgv.RowHeadersVisible = false;
            dgv.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            foreach (string c in new[] { "Computer", "IP", "In AD", "WMI", "ADMIN$", ".NET", "Status" })
                dgv.Columns.Add(c.Replace(" ", ""), c);
            Controls.Add(dgv);
        }

        public static void SetComputers(List<string> names)
        {
            lock (listLock)
            {
                computers.Clear();
                long id = 0;
                foreach (string name in names)
                {
                    PushDeployComputer c = new PushDeployComputer();
                    c.id = id++;
                    c.name = name;
                    c.ip = MyUtility.IsValidIP(name) ? name : "";
                    c.inAd = "";
                    c.Reset();
                    computers.Add(c);
                }
            }
        }

        public static List<PushDeployComputer> GetComputers()
        {
            lock (listLock) return computers.Select(c => (PushDeployComputer)c.Clone()).ToList();
        }

        /// <summary>The next computer to check (a copy, marked running), or null when none waits.</summary>
        public static PushDeployComputer GetNextComputer()
        {
            lock (listLock)
            {
                PushDeployComputer next = computers.FirstOrDefault(c => !c.running && !c.complete);
                if (next == null) return null;
                next.running = true;
                return (PushDeployComputer)next.Clone();
            }
        }

        public static void UpdateComputer(PushDeployComputer computer)
        {
            lock (listLock)
            {
                int i = computers.FindIndex(c => c.id == computer.id);
                if (i < 0) return;
                PushDeployComputer copy = (PushDeployComputer)computer.Clone();
                copy.changed = true;
                computers[i] = copy;
            }
        }

        /// <summary>Removes the test file's folder from the computer's ADMIN$ share.</summary>
        public static void DoCleanup(PushDeployComputer computer)
        {
            try
            {
                Directory.Delete(Path.Combine(@"\\" + computer.name + @"\admin$", remoteWorkDir), true);
            }
            catch { }
        }

        /// <summary>Shows the computers that changed since the last refresh.</summary>
        public void RefreshGrid()
        {
            List<PushDeployComputer> changed;
            lock (listLock)
            {
                changed = computers.Where(c => c.changed).Select(c => (PushDeployComputer)c.Clone()).ToList();
                foreach (PushDeployComputer c in computers) c.changed = false;
            }
            foreach (PushDeployComputer c in changed)
            {
                DataGridViewRow row;
                if (!rows.TryGetValue(c.id, out row))
                {
                    row = dgv.Rows[dgv.Rows.Add()];
                    rows[c.id] = row;
                }
                row.SetValues(c.name, c.ip, c.inAd, c.wmiAccess, c.adminAccess, c.dotNetInstalled, c.status);
            }
        }
    }
}
