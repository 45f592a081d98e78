using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DataCollectorGuiV2.Wizard;

namespace DataCollectorGuiV2
{
    /// <summary>
    /// The OU filter test: runs the collector's Active Directory pre-scan with the wizard's
    /// settings and -ouresults, and lists each object it met, whether the OU filter wants it and
    /// which OU matched.
    /// </summary>
    public class OuTestForm : Form
    {
        ListView listView = new ListView();
        Label msgLabel = new Label();

        public OuTestForm(MainForm mainForm)
        {
            Text = "OU Test";
            Font = new Font("Calibri", 11F);
            Size = new Size(900, 520);
            StartPosition = FormStartPosition.CenterParent;
            msgLabel.Dock = DockStyle.Top;
            msgLabel.Height = 28;
            listView.Dock = DockStyle.Fill;
            listView.View = View.Details;
            listView.FullRowSelect = true;
            foreach (string c in new[] { "Wanted", "Type", "Distinguished Name", "OU", "Match" }) listView.Columns.Add(c, c == "Distinguished Name" ? 360 : 120);
            Controls.Add(listView);
            Controls.Add(msgLabel);
            Shown += (s, e) => RunTest();
        }

        void RunTest()
        {
            msgLabel.Text = "Testing the OU filter against Active Directory, please be patient...";
            Refresh();
            string dir = Path.Combine(Path.GetTempPath(), "outest-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string results = Path.Combine(dir, "ouresults.txt");
            List<string> flags = WizardData.GetRuntimeFlags();
            flags.AddRange(new[] { "-prescan", "-silent", "-workdir", dir, "-ouresults", results });
            NetworkDetective.DataCollection.Run(flags, WizardData.cwd, false);

            List<OuResult> list = new List<OuResult>();
            if (File.Exists(results))
            {
                foreach (string line in File.ReadAllLines(results))
                {
                    OuResult r = new OuResult();
                    foreach (string part in line.Split('\t'))
                    {
                        int eq = part.IndexOf('=');
                        if (eq < 0) continue;
                        string key = part.Substring(0, eq), value = part.Substring(eq + 1);
                        if (key == "wanted") r.wanted = value.ToLower() == "true" ? "yes" : "no";
                        else if (key == "dn") r.dn = value;
                        else if (key == "delim") r.delim = value;
                        else if (key == "type") r.type = value;
                        else if (key == "ou") r.ou = value;
                        else if (key == "match") r.match = value;
                    }
                    list.Add(r);
                }
            }
            list.Sort(new MyOuResultComparer());
            foreach (OuResult r in list)
            {
                ListViewItem item = new ListViewItem(new[] { r.wanted, r.type, r.dn, r.ou, r.match });
                item.ForeColor = r.wanted == "yes" ? Color.DarkGreen : Color.DarkRed;
                listView.Items.Add(item);
            }
            msgLabel.Text = list.Count + " objects tested.";
        }
    }
}
