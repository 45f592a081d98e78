/*
 * Lists VMware servers as host, user and connection-status rows, keeping each password in the
 * row's Tag. An add either puts the row in immediately as "not verified" when the skip-test box is
 * ticked, or queues one work item and runs the BackgroundWorker, which calls TestVMwareFromGui;
 * the row is added on completion only if the test succeeded. "Test All Connections" queues every
 * row and writes each result back into that row's status column by position. _workData and
 * _workResults are shared between the UI thread and the worker, are matched by index, and are
 * emptied when a run completes; the inputs stay disabled while a run is in progress. On finish,
 * AddFlags builds host@user@encrypted@False entries under -vmware, and LoadSettings parses them
 * back without testing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using NetworkDetective;

using DataCollectorGuiV2.Wizard;

namespace DataCollectorGuiV2.Screens
{
    public partial class VmwareScreen : WizardScreen
    {
        /// <summary>
        /// True only after AddFlags has emitted a -vmware flag; each call to AddFlags resets it
        /// first.
        /// </summary>
        public bool wantVMware = false;
        private MainForm _mainForm;
        /// <summary>
        /// Work items are "host|user|password|fourth" strings that the worker splits on '|' and
        /// reads by position.
        /// </summary>
        List<string> _workData = new List<string>();
        /// <summary>
        /// Holds one result per work item in queue order: "success" or the error text returned by
        /// TestVMwareFromGui.
        /// </summary>
        List<string> _workResults = new List<string>();
        /// <summary>
        /// Tells the completion handler what to do: true adds a new row when the test succeeds,
        /// false updates the status column of existing rows by index.
        /// </summary>
        bool _workForAdd = false;

        #region Basic Methods

        public VmwareScreen()
        {
            InitializeComponent();
            // The main form is read once from WizardData here; later calls to SetWizardButtons go
            // through this copy.
            this._mainForm = WizardData.mainForm;
            this.BackColor = SystemColors.Window;

            // Clears the designer's placeholder "Testing connection to..." until a run reports
            // progress.
            msgLabel.Text = "";
            SetControls();
        }

        public bool ValidateControls()
        {
            //Go to the next screen.
            return true;
        }

        #endregion

        #region Wizard Methods

        public void AddFlags(List<string> flags)
        {
            // Resetting here keeps a true from an earlier call from surviving an empty list.
            wantVMware = false;
            //If no data, just return
            //Don't set -vmware=true.. just let it not be there at all
            if (listView.Items.Count < 1)
            {
                return;
            }

      

            List<string> vmwareServers = new List<string>();
            //format needs to be:
            // host1@user1@encrPass1@enableSSO,host2@user2@encrPass2@enableSSO,...

            foreach (ListViewItem item in listView.Items)
            {
                // A row ("esx1", "root") with password p becomes "esx1@root@E@False", where E is
                // the EncryptFIPS output for p; the fourth field is always the literal "False".
                string encrPass = Utility.EncryptionUtil.EncryptFIPS(item.Tag.ToString());

                // 'enable sso' used to be here, but now we always want sso disabled.
                string itemStr = string.Format("{0}@{1}@{2}@{3}", item.SubItems[0].Text, item.SubItems[1].Text, encrPass, "False");
                vmwareServers.Add(itemStr);
            }
            flags.Add("-vmware");
            // The name and the value are separate entries; OnFinish reads the value back by name
            // through ArgGetList.
            flags.Add(string.Join(",", vmwareServers.ToArray()));
            wantVMware = true;

        }

        #endregion

        /// <summary>
        /// Each entry must split on '@' into exactly four parts, and the fourth part is ignored.
        /// Rows are added with the test skipped and duplicate warnings suppressed, so they show as
        /// "not verified", and a repeated host is dropped silently. This overload does not clear
        /// the list; the wizard override below does.
        /// </summary>
        public void LoadSettings(List<string> flags)
        {
            try
            {
                string strServers = MainForm.GetFlagValue(flags, "-vmware");
                string[] parts = strServers.Split(',');
                foreach (string s in parts)
                {
                    try
                    {
                        string[] parts2 = s.Split('@');
                        if (parts2.Length != 4)
                        {
                            continue;
                        }
                        // A decryption failure is caught by the inner catch, which drops only this
                        // entry.
                        string password = Utility.EncryptionUtil.DecryptFIPS(parts2[2]);
                        bool enableSso = false;
                        AddVMwareServer(parts2[0], parts2[1], password, enableSso, true, true);
                    }
                    catch
                    {
                    }
                }
            }
            catch
            {
            }
        }

        private void hostTextBox_TextChanged(object sender, EventArgs e)
        {
            SetControls();
        }

        private void userTextBox_TextChanged(object sender, EventArgs e)
        {
            SetControls();
        }

        private void pwdTextBox_TextChanged(object sender, EventArgs e)
        {
            SetControls();
        }

        private void SetControls()
        {
            // All three fields are required; the comparison is exact, with no trimming.
            if (hostTextBox.Text == "" || userTextBox.Text == "" || pwdTextBox.Text == "")
            {
                addLinkLabel.Enabled = false;
            }
            else
            {
                addLinkLabel.Enabled = true;
            }
        }

        private void clearButton_Click(object sender, EventArgs e)
        {
            listView.Items.Clear();
        }

        private void VmwareScreen_Load(object sender, EventArgs e)
        {
            // Writing the trimmed text back raises TextChanged, which reruns SetControls.
            hostTextBox.Text = hostTextBox.Text.Trim();
            userTextBox.Text = userTextBox.Text.Trim();
            pwdTextBox.Text = pwdTextBox.Text.Trim();
        }


        private void addLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Trims the input, then passes the two checkbox states to AddVMwareServer; whether the
            // row appears now or after a background test depends on the skip-test box.
            hostTextBox.Text = hostTextBox.Text.Trim();
            userTextBox.Text = userTextBox.Text.Trim();
            pwdTextBox.Text = pwdTextBox.Text.Trim();
            if (!AddVMwareServer(hostTextBox.Text, userTextBox.Text, pwdTextBox.Text, ssoCheckBox.Checked, skipTestCheckBox.Checked, false))
            {
                return;
            }
        }

        private bool ServerAlreadyAdded(string host)
        {
            foreach (ListViewItem item in listView.Items)
            {
                // The comparison ignores case, so "ESX1" matches "esx1"; "esx1:443" and "esx1"
                // count as different hosts.
                if (item.SubItems[0].Text.ToLower() == host.ToLower())
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Returns false only for a duplicate host. True means either the row was added or a
        /// background test was started. The duplicate warning is shown only for user adds, never
        /// while loading settings.
        /// </summary>
        private bool AddVMwareServer(string host, string user, string pwd, bool enableSso, bool skipTestConnection, bool forLoadingSettings)
        {
            if (ServerAlreadyAdded(host))
            {
                if (!forLoadingSettings)
                {
                    MessageBox.Show("The host already exists.", "Duplicate Entry", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                return false;
            }
            if (!skipTestConnection)
            {
                _workForAdd = true;
                // The enableSso bool is formatted as "True" or "False" in the fourth field.
                string workItem = string.Format("{0}|{1}|{2}|{3}", host, user, pwd, enableSso);
                _workData.Add(workItem);

                // Locking the add panel, list and buttons keeps the queue and the rows unchanged
                // while the worker runs, and keeps a second RunWorkerAsync from starting while the
                // worker is busy, which would throw.
                credsPanel.Enabled = false;
                testButton.Enabled = false;
                listView.Enabled = false;
                clearButton.Enabled = false;
                msgLabel.Text = "";
                // The wizard buttons stay in this restricted state until bgw_RunWorkerCompleted
                // sets all four back to true.
                _mainForm.SetWizardButtons(true, false, true, false);
                bgw.RunWorkerAsync();
            }
            else
            {
                // The skip-test path finishes immediately: it clears the boxes and adds the row
                // marked "not verified", with no worker run.
                hostTextBox.Text = "";
                userTextBox.Text = "";
                pwdTextBox.Text = "";
                ListViewItem item = new ListViewItem(new string[] { host, user, "not verified" });
                item.Tag = pwd;
                listView.Items.Add(item);
            }
            return true;
        }

        private void pwdTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter in the password box acts like clicking "Add VMware Server".
            if (e.KeyCode == Keys.Return || e.KeyCode == Keys.Return)
            {
                this.addLinkLabel_LinkClicked(null, null);
            }
        }

        private void listView_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
            {
                // Selected items are copied first so that removal does not change SelectedItems
                // while it is being enumerated.
                List<ListViewItem> itemsToDelete = new List<ListViewItem>();
                foreach (ListViewItem item in listView.SelectedItems)
                {
                    itemsToDelete.Add(item);
                }
                foreach (ListViewItem item in itemsToDelete)
                {
                    listView.Items.Remove(item);
                }
            }
        }

        private void testButton_Click(object sender, EventArgs e)
        {
            foreach (ListViewItem item in listView.Items)
            {
                // Work items are queued in list order, which the completion handler relies on to
                // write result x back into row x; the fourth field here holds the current status
                // text.
                string workItem = string.Format("{0}|{1}|{2}|{3}", item.SubItems[0].Text, item.SubItems[1].Text, item.Tag, item.SubItems[2].Text);
                _workData.Add(workItem);
            }

            _workForAdd = false;
            credsPanel.Enabled = false;
            testButton.Enabled = false;
            listView.Enabled = false;
            clearButton.Enabled = false;
            msgLabel.Text = "";
            _mainForm.SetWizardButtons(true, false, true, false);
            bgw.RunWorkerAsync();

        }

        /// <summary>
        /// Runs on the worker thread. For each queued item it posts a progress message and tests
        /// the connection with SSO forced off; an empty message from the test counts as "success",
        /// and any other text is kept as the failure reason.
        /// </summary>
        private void bgw_DoWork(object sender, DoWorkEventArgs e)
        {
            // Cleared first so the results line up from index 0 with _workData.
            _workResults.Clear();
            foreach (string work in _workData)
            {
                try
                {
                    string[] parts = work.Split('|');
                    // The percentage is unused; the text travels in UserState and is shown by
                    // bgw_ProgressChanged on the UI thread.
                    bgw.ReportProgress(0, "Testing connection to " + parts[0] + "...");
                    // don't want sso for temporary situations.. would be more annoying than anything
                    string msg = NetworkDetective.DataCollection.TestVMwareFromGui(parts[0], parts[1], parts[2], false);
                    if (msg == "")
                    {
                        msg = "success";
                    }
                    _workResults.Add(msg);
                    continue;
                }
                catch
                {
                }
            }
        }

        private void bgw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // x walks _workData and _workResults together, and in test-all mode it also selects
            // the list row; it advances even when an item throws.
            int x = 0;
            foreach (string work in _workData)
            {
                try
                {
                    string[] parts = work.Split('|');
                    if (_workForAdd)
                    {
                        
                        // On failure the message box shows the returned error, and the boxes keep
                        // their text so the user can correct it and retry.
                        if (_workResults[x] != "success")
                        {
                            MessageBox.Show("Failed to connect to VMware server '" + parts[0] + "' with user '" + parts[1] + "'." + Environment.NewLine + _workResults[x], "Connection Failed", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                        else
                        {
                            hostTextBox.Text = "";
                            userTextBox.Text = "";
                            pwdTextBox.Text = "";
                            ListViewItem item = new ListViewItem(new string[] { parts[0], parts[1], _workResults[x] });
                            item.Tag = parts[2];
                            listView.Items.Add(item);
                        }
                    }
                    else
                    {
                        if (_workResults[x] == "success")
                        {
                            // Both branches write the result, so the status column shows either
                            // "success" or the error text.
                            listView.Items[x].SubItems[2].Text = _workResults[x];
                        }
                        else
                        {
                            listView.Items[x].SubItems[2].Text = _workResults[x];
                        }
                    }
                }
                catch(Exception)
                {
                }
                x++;
            }

            // Re-enables the inputs and empties both queues, which is needed because the add path
            // and the test-all path append to _workData instead of replacing it.
            credsPanel.Enabled = true;
            testButton.Enabled = true;
            listView.Enabled = true;
            clearButton.Enabled = true;
            msgLabel.Text = "";
            _workData.Clear();
            _workResults.Clear();
            _mainForm.SetWizardButtons(true, true, true, true);
        }

        private void bgw_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // UserState is the string passed to ReportProgress in bgw_DoWork.
            msgLabel.Text = e.UserState.ToString();
        }

        private void msgLabel_Click(object sender, EventArgs e)
        {

        }

        private void listView_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        private void credsPanel_Paint(object sender, PaintEventArgs e)
        {

        }
    
        #region Wizard Functions

        /// <summary>
        /// The title is set each time the screen is shown, before the base class handles the show.
        /// </summary>
        public override bool OnShow()
        {
            screenTitle = "VMware";
            return base.OnShow();
        }

        public override bool OnNext()
        {
            // ValidateControls always returns true, so Next is never blocked here.
            return ValidateControls();
        }

        public override bool OnFinish()
        {
            // The flags are built into a throwaway list only so that ArgGetList can pull out the
            // -vmware values for WizardData; this also sets wantVMware.
            List<string> flags = new List<string>();
            AddFlags(flags);
            WizardData.vmwareServers = Utility.MyUtility.ArgGetList(flags, "-vmware");
            return base.OnFinish();
        }

        public override void LoadSettings()
        {
            // Clearing first keeps a reload from appending to existing rows; the rows are then
            // rebuilt from the runtime flags.
            listView.Items.Clear();
            LoadSettings(WizardData.GetRuntimeFlags());
            base.LoadSettings();
        }

        #endregion
}
}
