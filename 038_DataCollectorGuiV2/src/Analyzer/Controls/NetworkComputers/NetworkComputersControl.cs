using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Utility;

namespace DataCollectorGuiV2.Analyzer.Controls.NetworkComputers
{
    /// <summary>
    /// The analyzer's list of network computers. The worker threads take the next queued computer
    /// (GetNextComputer) and report each step (UpdateComputer); the grid shows the latest state.
    /// </summary>
    public class NetworkComputersControl : UserControl
    {
        /// <summary>Seconds before a finished computer may be checked again.</summary>
        public static int statusInterval = 300;

        static List<NetworkComputer> computers = new List<NetworkComputer>();
        static readonly object listLock = new object();
        DataGridView dgv = new DataGridView();
        Dictionary<long, DataGridViewRow> rows = new Dictionary<long, DataGridViewRow>();

        public NetworkComputersControl()
        {
            dgv.Dock = DockStyle.Fill;
            dgv.AllowUserToAddRows = false;
            dgv.ReadOnly = true;
            dgv.RowHeadersVisible = false;
            dgv.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            foreach (string c in new[] { "Computer", "IP", "In AD", "Ping", "WMI", "WMI Registry", "Remote Registry", "Status" })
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
                    NetworkComputer c = new NetworkComputer();
                    c.id = id++;
                    c.name = name;
                    c.ip = MyUtility.IsValidIP(name) ? name : "";
                    c.Reset();
                    computers.Add(c);
                }
            }
        }

        public static List<NetworkComputer> GetComputers()
        {
            lock (listLock) return computers.Select(c => (NetworkComputer)c.Clone()).ToList();
        }

        /// <summary>The next computer to check (a copy, marked running), or null when none waits.</summary>
        public static NetworkComputer GetNextComputer()
        {
            lock (listLock)
            {
                NetworkComputer next = computers.FirstOrDefault(c => !c.running && !c.complete);
                if (next == null) return null;
                next.running = true;
                return (NetworkComputer)next.Clone();
            }
        }

        public static void UpdateComputer(NetworkComputer computer)
        {
            lock (listLock)
            {
                int i = computers.FindIndex(c => c.id == computer.id);
                if (i < 0) return;
                NetworkComputer copy = (NetworkComputer)computer.Clone();
                copy.changed = true;
                computers[i] = copy;
            }
        }

        /// <summary>Shows the computers that changed since the last refresh.</summary>
        public void RefreshGrid()
        {
            List<NetworkComputer> changed;
            lock (listLock)
            {
                changed = computers.Where(c => c.changed).Select(c => (NetworkComputer)c.Clone()).ToList();
                foreach (NetworkComputer c in computers) c.changed = false;
            }
            foreach (NetworkComputer c in changed)
            {
                DataGridViewRow row;
                if (!rows.TryGetValue(c.id, out row))
                {
                    row = dgv.Rows[dgv.Rows.Add()];
                    rows[c.id] = row;
                }
                row.SetValues(c.name, c.ip, c.inAd, c.pingable, c.wmiAccess, c.wmiRegAccess, c.rrAccess, c.status);
            }
        }
    }
}
