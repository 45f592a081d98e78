/*
 * Keeps a list of external domain names that the user types in (Enter or the Add link), imports
 * from a text file, deletes with the Delete key or clears. SetControls disables the last wizard
 * button while the dark web option is checked and the list is empty. On Next, ValidateControls
 * builds a trimmed, de-duplicated copy and asks for confirmation when it is empty. On Finish,
 * AddFlags joins the items with commas into -externaldomains, with optional -whois and -idagent,
 * and the result is copied into WizardData; LoadSettings splits that string back into the list
 * box.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using NetworkDetective;

using DataCollectorGuiV2.Wizard;

namespace DataCollectorGuiV2.Screens
{
    public class ExternalDomainsScreen : WizardScreen
    {
        private MainForm _mainForm;
        private Label label1;
        private Controls.WaterMarkTextBox addTextBox;
        private Button clearButton;
        private Button importButton;
        private CheckBox idAgentCheckBox;
        private LinkLabel addLinkLabel;
        private ListBox domainListBox;
        private Label darkWebErrorLabel;
        /// <summary>
        /// Refreshed only by ValidateControls; AddFlags and OnFinish read the list box directly.
        /// </summary>
        public List<string> externalDomainList = new List<string>();
        private System.ComponentModel.IContainer components = null;

        public ExternalDomainsScreen()
        {
            InitializeComponent();
            _mainForm = WizardData.mainForm;
            this.BackColor = System.Drawing.SystemColors.Window;
        }

        /// <summary>
        /// Order is kept and repeats and blanks are dropped: items " a.com", "a.com", "" give
        /// ["a.com"]. The empty-list prompt defaults to No.
        /// </summary>
        public bool ValidateControls()
        {
            externalDomainList.Clear();
            foreach (string s in domainListBox.Items)
            {
                string x = s.Trim();
                if (x == "") continue;
                if (!(externalDomainList.Contains(x))) externalDomainList.Add(x);
            }

            if (externalDomainList.Count < 1)
            {
                DialogResult r = MessageBox.Show("You have not added any external domains.\nDo you still wish to continue?", "Continue?", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
                if (r == DialogResult.No) return false;
            }
            return true;
        }

        /// <summary>
        /// Items are joined as they stand, e.g. "a.com" and "b.org" give "a.com,b.org"; only the
        /// joined string is trimmed. Nothing is added for an empty list, so -whois and -idagent
        /// also depend on having at least one domain.
        /// </summary>
        public void AddFlags(List<string> flags)
        {
            string domainList = "";
            foreach (string s in domainListBox.Items)
            {
                if (domainList != "") domainList += ",";
                domainList += s;
            }
            domainList = domainList.Trim();

            if (domainList != "")
            {
                if (!WizardData.skipWhoIs)
                {
                    flags.Add("-whois");
                }
                flags.Add("-externaldomains");
                flags.Add(domainList);

                if (WizardData.skipIdAgent == false)
                {
                    if (idAgentCheckBox.Checked)
                    {
                        flags.Add("-idagent");
                    }
                }
            }
        }

        /// <summary>
        /// Clears first so reloading does not stack entries; each comma-separated piece is added as
        /// is, and the checkbox follows whether -idagent is present.
        /// </summary>
        public void LoadSettings(List<string> flags)
        {
            domainListBox.Items.Clear();
            try
            {
                string domainList = MainForm.GetFlagValue(flags, "-externaldomains");
                string[] sa = domainList.Split(',');
                foreach (string s in sa)
                {
                    domainListBox.Items.Add(s);
                }
                idAgentCheckBox.Checked = flags.Contains("-idagent");
            }
            catch
            {
            }
        }

        
        private void addLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            AddDomain();
        }

        private void addTextBox_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == System.Windows.Forms.Keys.Return || e.KeyCode == Keys.Return)
            {
                AddDomain();
            }
        }

        /// <summary>
        /// Duplicate check is an exact string match against existing items after trimming; the box
        /// is emptied even when the entry was already listed.
        /// </summary>
        private void AddDomain()
        {
            addTextBox.Text = addTextBox.Text.Trim();
            if (addTextBox.Text == "") return;

            if (!(domainListBox.Items.Contains(addTextBox.Text)))
            {
                domainListBox.Items.Add(addTextBox.Text);
            }
            addTextBox.Text = "";
            addTextBox.SelectionStart = 0;
            SetControls();
        }

        private void domainListBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
            {
                // The selection is copied first because removing items changes SelectedItems while
                // it is being enumerated.
                List<string> selectedDomains = new List<string>();
                foreach (string s in domainListBox.SelectedItems)
                {
                    selectedDomains.Add(s);
                }
                foreach (string s in selectedDomains)
                {
                    domainListBox.Items.Remove(s);
                }
            }
            // Runs for any key, so the error label tracks the list after deletions.
            SetControls();
        }

        private void clearButton_Click(object sender, EventArgs e)
        {
            domainListBox.Items.Clear();
            SetControls();
        }

        public override bool OnShow()
        {
            if (Utility.Version.allowIdAgent == false)
            {
                // Unchecking here keeps -idagent out of the flags when the option is hidden.
                idAgentCheckBox.Visible = false;
                idAgentCheckBox.Checked = false;
            }
            SetControls();
            addTextBox.Focus();
            this.ActiveControl = addTextBox;
            return base.OnShow();
        }

        private void importButton_Click(object sender, EventArgs e)
        {
            ImportIpAddresses();
            SetControls();
        }

        public void ImportIpAddresses()
        {
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Filter = "TXT|*.txt";
            dlg.Title = "Import File";
            dlg.RestoreDirectory = true;
            dlg.ShowDialog();
            // A cancelled dialog leaves FileName empty, so nothing is imported.
            if (dlg.FileName != "") ImportIpAddressesFromFile(dlg.FileName);
        }

        /// <summary>
        /// Each line is trimmed and repeats within the file are dropped, but lines are not checked
        /// against entries already in the list box. A read failure adds nothing.
        /// </summary>
        public void ImportIpAddressesFromFile(string filename)
        {
            try
            {
                List<string> listOfIpAddresses = new List<string>();
                string[] allLines = System.IO.File.ReadAllLines(filename);
                foreach (string signal in allLines)
                {
                    string ip2 = signal.Trim();

                    if (!listOfIpAddresses.Contains(ip2)) listOfIpAddresses.Add(ip2);
                }
                foreach (string ip in listOfIpAddresses)
                {
                    domainListBox.Items.Add(ip);
                }
            }
            catch
            {
            }
        }

        private void idAgentCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            SetControls();
        }

        /// <summary>
        /// Resets the label and buttons first, then blocks them only when the dark web scan is
        /// allowed, checked, and there are no entries.
        /// </summary>
        private void SetControls()
        {
            darkWebErrorLabel.Visible = false;
            _mainForm.SetWizardButtons(true, true, true, true);

            if (Utility.Version.allowIdAgent)
            {
                if (idAgentCheckBox.Checked)
                {
                    if (domainListBox.Items.Count < 1)
                    {
                        darkWebErrorLabel.Visible = true;
                        _mainForm.SetWizardButtons(true, true, true, false);
                    }
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            label1 = new Label();
            addLinkLabel = new LinkLabel();
            domainListBox = new ListBox();
            clearButton = new Button();
            importButton = new Button();
            idAgentCheckBox = new CheckBox();
            darkWebErrorLabel = new Label();
            addTextBox = new Controls.WaterMarkTextBox();
            this.SuspendLayout();
            // 
            // label1
            // 
            label1.Location = new Point(12, 14);
            label1.Name = "label1";
            label1.Size = new Size(381, 31);
            label1.TabIndex = 19;
            label1.Text = "List external domains to be used for WHOIS, MX (mail) record detection, and Dark Web scans.";
            // 
            // addLinkLabel
            // 
            addLinkLabel.AutoSize = true;
            addLinkLabel.Location = new Point(365, 61);
            addLinkLabel.Name = "addLinkLabel";
            addLinkLabel.Size = new Size(26, 13);
            addLinkLabel.TabIndex = 316;
            addLinkLabel.TabStop = true;
            addLinkLabel.Text = "Add";
            addLinkLabel.LinkClicked += new LinkLabelLinkClickedEventHandler(addLinkLabel_LinkClicked);
            // 
            // domainListBox
            // 
            domainListBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            domainListBox.FormattingEnabled = true;
            domainListBox.Location = new Point(15, 84);
            domainListBox.Name = "domainListBox";
            domainListBox.SelectionMode = SelectionMode.MultiExtended;
            domainListBox.Size = new Size(376, 82);
            domainListBox.TabIndex = 315;
            domainListBox.KeyDown += new KeyEventHandler(domainListBox_KeyDown);
            // 
            // clearButton
            // 
            clearButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            clearButton.Location = new Point(15, 172);
            clearButton.Name = "clearButton";
            clearButton.Size = new Size(120, 23);
            clearButton.TabIndex = 317;
            clearButton.Text = "Clear All Entries";
            clearButton.UseVisualStyleBackColor = true;
            clearButton.Click += new EventHandler(clearButton_Click);
            // 
            // importButton
            // 
            importButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            importButton.Location = new Point(141, 172);
            importButton.Name = "importButton";
            importButton.Size = new Size(120, 23);
            importButton.TabIndex = 318;
            importButton.Text = "Import from Text File";
            importButton.UseVisualStyleBackColor = true;
            importButton.Click += new EventHandler(importButton_Click);
            // 
            // idAgentCheckBox
            // 
            idAgentCheckBox.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            idAgentCheckBox.AutoSize = true;
            idAgentCheckBox.Checked = true;
            idAgentCheckBox.CheckState = CheckState.Checked;
            idAgentCheckBox.Location = new Point(15, 233);
            idAgentCheckBox.Name = "idAgentCheckBox";
            idAgentCheckBox.Size = new Size(277, 17);
            idAgentCheckBox.TabIndex = 323;
            idAgentCheckBox.Text = "Perform Dark Web Scan for Compromised Passwords";
            idAgentCheckBox.UseVisualStyleBackColor = true;
            idAgentCheckBox.CheckedChanged += new EventHandler(idAgentCheckBox_CheckedChanged);
            // 
            // darkWebErrorLabel
            // 
            darkWebErrorLabel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            darkWebErrorLabel.AutoSize = true;
            darkWebErrorLabel.ForeColor = Color.Red;
            darkWebErrorLabel.Location = new Point(12, 253);
            darkWebErrorLabel.Name = "darkWebErrorLabel";
            darkWebErrorLabel.Size = new Size(309, 13);
            darkWebErrorLabel.TabIndex = 324;
            darkWebErrorLabel.Text = "Please enter 1 or more external domains for the Dark Web scan.";
            // 
            // addTextBox
            // 
            addTextBox.Location = new Point(15, 58);
            addTextBox.Name = "addTextBox";
            addTextBox.Size = new Size(344, 20);
            addTextBox.TabIndex = 314;
            addTextBox.WaterMarkColor = Color.Gray;
            addTextBox.WaterMarkText = "Domain";
            addTextBox.KeyDown += new KeyEventHandler(addTextBox_KeyDown);
            // 
            // ExternalDomainsScreen
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(darkWebErrorLabel);
            this.Controls.Add(idAgentCheckBox);
            this.Controls.Add(importButton);
            this.Controls.Add(clearButton);
            this.Controls.Add(addLinkLabel);
            this.Controls.Add(domainListBox);
            this.Controls.Add(addTextBox);
            this.Controls.Add(label1);
            this.Name = "ExternalDomainsScreen";
            this.Size = new Size(412, 303);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    
        #region Wizard Functions

        public override bool OnNext()
        {
            return ValidateControls();
        }

        public override bool OnFinish()
        {
            List<string> flags = new List<string>();
            AddFlags(flags);
            // Reading back from the flags gives an empty result when AddFlags emitted nothing, and
            // idAgent is true only when -idagent was actually added.
            WizardData.externalDomains = Utility.MyUtility.ArgGetList(flags, "-externaldomains");
            WizardData.idAgent = Utility.MyUtility.ArgHave(flags, "-idagent");
            return base.OnFinish();
        }

        public override void LoadSettings()
        {
            LoadSettings(WizardData.GetRuntimeFlags());
            base.LoadSettings();
        }

        #endregion
}
}
