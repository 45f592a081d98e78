/*
 * Builds one checkbox per speed-check site returned by DataCollection.GetSpeedCheckSites, laid out
 * in columns, and turns the checked set into WizardData.wantedNdtServers. A site whose location is
 * JSON is relabeled as the closest site, kept checked and disabled. Each box's Tag holds its
 * MyNdt, which GetCheckedSites and the matching code read back. SaveSettings stores an empty list
 * when every box is checked, and LoadSettings treats an empty list as leaving all boxes checked,
 * so the two calls round-trip that meaning.
 */
using Utility;
using NetworkDetective;
using DataCollectorGuiV2.Wizard;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DataCollectorGuiV2.Controls
{
    public class AdvOptionsSpeedChecks : UserControl
    {
        private CheckBox closestCheckBox;
        private Label label1;
        private ContextMenuStrip optionsContextMenuStrip;
        private ToolStripMenuItem checkAllToolStripMenuItem1;
        private ToolStripMenuItem uncheckAllToolStripMenuItem1;
        /// <summary>
        /// Counts the boxes created in LoadNdtServers; SaveSettings compares the checked count
        /// against it.
        /// </summary>
        public int ndtTotalServers = 0;
        private IContainer components = null;

        public AdvOptionsSpeedChecks()
        {
            InitializeComponent();
            // Runs after InitializeComponent, so the label is already at the top and the site
            // boxes start below it at y 47.
            LoadNdtServers();
        }

        private void LoadNdtServers()
        {
            // Any exception while fetching or building is caught, leaving whatever boxes were
            // added before it.
            try
            {
                List<MyNdt> ndtList = DataCollection.GetSpeedCheckSites();

                int x = 16;
                // Column step of 334, so the second column starts at x 350.
                int checkboxTextboxOffsetX = 350 - x;

                int y = 47;
                int offsetY = y;

                // Row spacing of 30 for boxes 29 pixels tall.
                int columnHeight = 30;
                int columnItemCount = 0;

                foreach (MyNdt ndt in ndtList)
                {
                    // A location starting with a brace is parsed as JSON and its city and country
                    // are joined, e.g. city Paris and country FR give "CLOSEST (Paris, FR, always
                    // done)", or "CLOSEST (always done)" if neither is present.
                    if (ndt.location.StartsWith("{"))
                    {
                        Dictionary<string, string> geo = MyUtility.JsonToDictionary(ndt.location);
                        List<string> placeInfo = new List<string>();
                        if (geo.ContainsKey("city")) placeInfo.Add(geo["city"]);
                        if (geo.ContainsKey("country")) placeInfo.Add(geo["country"]);
                        if (placeInfo.Count > 0)
                        {
                            ndt.location = "CLOSEST (" + String.Join(", ", placeInfo.ToArray()) + ", always done)";
                        }
                        else
                        {
                            ndt.location = "CLOSEST (always done)";
                        }
                    }

                    MyCheckBox cb = new MyCheckBox();
                    // The handler is attached before Checked is set, so setting true here already
                    // raises CheckedChanged.
                    cb.CheckedChanged += ndtCheckBox_CheckedChanged;
                    cb.Text = ndt.location;
                    cb.Tag = ndt;
                    cb.Checked = true;

                    cb.Location = new Point(x, y);
                    cb.AutoSize = false;
                    cb.Size = new Size(330, 29);

                    y += columnHeight;

                    Controls.Add(cb);
                    ndtTotalServers++;

                    // The closest box gets a shorter label and is disabled so it stays checked;
                    // closestCheckBox holds the last such box.
                    if (ndt.location.StartsWith("CLOSEST"))
                    {
                        cb.Text = "CLOSEST (always done)";
                        cb.Checked = true;
                        cb.Enabled = false;
                        closestCheckBox = cb;
                    }

                    // Nine boxes fit per column: items one to nine sit at y 47 to 287, then the
                    // count resets and the tenth goes to x 350, y 47.
                    if (++columnItemCount > 8)
                    {
                        columnItemCount = 0;
                        y = offsetY;
                        x += checkboxTextboxOffsetX;
                    }
                }
            }
            catch { }
        }

        private void ndtCheckBox_CheckedChanged(Object sender, EventArgs e)
        {
            SetControls();
        }


        private void SetControls()
        {
        }

        private List<MyNdt> GetCheckedSites()
        {
            var answer = new List<MyNdt>();
            // The label is not a CheckBox and is skipped; the disabled closest box is still
            // checked, so it is included. Sites come back in Controls order.
            foreach (Control control in Controls)
            {
                if (control is CheckBox)
                {
                    var cb = control as CheckBox;
                    if (cb.Checked)
                    {
                        answer.Add((MyNdt)cb.Tag);
                    }
                }
            }
            return answer;
        }

        public void SaveSettings()
        {
            // save the list of wanted servers
            WizardData.wantedNdtServers = GetCheckedSites();
            // An empty list is the stored form of "every server wanted".
            if (WizardData.wantedNdtServers.Count == ndtTotalServers)
            {
                // user wants all servers
                WizardData.wantedNdtServers.Clear();
            }
        }

        public void LoadSettings()
        {
           // Check only the closest server and the ones explicitly wanted
            if (WizardData.wantedNdtServers.Count > 0)
            {
                Helpers.CheckAll(this, false);
                closestCheckBox.Checked = true;

                foreach (var item in WizardData.wantedNdtServers)
                {
                    // Each saved entry is matched by its region and location.
                    CheckSiteCheckBoxMatching(item.region, item.location);
                }
            }
        }

        /// <summary>
        /// Compares case-insensitively, checks the first box whose site matches by server or by
        /// location, and then stops. An exception on one control is swallowed and the loop moves
        /// on.
        /// </summary>
        private void CheckSiteCheckBoxMatching(string server, string location)
        {
            foreach (Control control in Controls)
            {
                try
                {
                    if (control is CheckBox)
                    {
                        var cb = control as CheckBox;
                        MyNdt item = (control.Tag as MyNdt);
                        if (item.server.ToLower() == server.ToLower() || item.location.ToLower() == location.ToLower())
                        {
                            cb.Checked = true;
                            break;
                        }
                    }
                }
                catch { }
            }
        }

        private void checkAllToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            Helpers.CheckAll(this, true);
        }

        private void uncheckAllToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            Helpers.CheckAll(this, false);
            // The closest site always runs, so its box is checked again after the bulk uncheck.
            closestCheckBox.Checked = true;
        }

        protected override void Dispose(bool disposing)
        {
            // components owns the context menu, so disposing it frees the menu.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds only the label and the menu; LoadNdtServers adds the site boxes afterwards.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.label1 = new Label();
            this.optionsContextMenuStrip = new ContextMenuStrip(this.components);
            this.checkAllToolStripMenuItem1 = new ToolStripMenuItem();
            this.uncheckAllToolStripMenuItem1 = new ToolStripMenuItem();
            this.optionsContextMenuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right));
            this.label1.BackColor = Color.Transparent;
            this.label1.Font = new Font("Calibri", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new Point(12, 12);
            this.label1.Margin = new Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new Size(523, 30);
            this.label1.TabIndex = 29;
            this.label1.Text = "Check the sites you wish to perform speed tests.";
            // 
            // optionsContextMenuStrip
            // 
            this.optionsContextMenuStrip.Items.AddRange(new ToolStripItem[] {
            this.checkAllToolStripMenuItem1,
            this.uncheckAllToolStripMenuItem1});
            this.optionsContextMenuStrip.Name = "optionsContextMenuStrip";
            this.optionsContextMenuStrip.Size = new Size(183, 48);
            // 
            // checkAllToolStripMenuItem1
            // 
            this.checkAllToolStripMenuItem1.Name = "checkAllToolStripMenuItem1";
            this.checkAllToolStripMenuItem1.Size = new Size(182, 22);
            this.checkAllToolStripMenuItem1.Text = "Check All Options";
            this.checkAllToolStripMenuItem1.Click += new EventHandler(this.checkAllToolStripMenuItem1_Click);
            // 
            // uncheckAllToolStripMenuItem1
            // 
            this.uncheckAllToolStripMenuItem1.Name = "uncheckAllToolStripMenuItem1";
            this.uncheckAllToolStripMenuItem1.Size = new Size(182, 22);
            this.uncheckAllToolStripMenuItem1.Text = "Uncheck All Options";
            this.uncheckAllToolStripMenuItem1.Click += new EventHandler(this.uncheckAllToolStripMenuItem1_Click);
            // 
            // AdvOptionsSpeedChecks
            // 
            this.AutoScaleDimensions = new SizeF(8F, 19F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.White;
            this.ContextMenuStrip = this.optionsContextMenuStrip;
            this.Controls.Add(this.label1);
            this.Font = new Font("Calibri", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.Margin = new Padding(4);
            this.Name = "AdvOptionsSpeedChecks";
            this.Size = new Size(531, 763);
            this.optionsContextMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
