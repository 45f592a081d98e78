/*
 * Collects VMware username/password pairs in a one-column list. Each row shows the username and
 * keeps the plain password in its Tag. Pressing Enter in the username box moves to the password
 * box, and pressing Enter in the password box adds the pair; SetControls recomputes which controls
 * are enabled from the box contents and the list size. AddFlags writes the list as a -vmwarecreds
 * flag whose value joins user@encrypted-password entries with commas, LoadSettings parses that
 * format back and decrypts each password, and the test button hands the plain pairs to a modal
 * TestVmwareForm.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DataCollectorGui.Screens
{
    public partial class VmwareScreenCredsOnly : UserControl
    {
        private MainForm _mainForm;

        #region Basic Methods

        public VmwareScreenCredsOnly(MainForm mainForm)
        {
            InitializeComponent();
            this._mainForm = mainForm;
            this.BackColor = SystemColors.Window;

            // Both boxes and the list are empty at this point, so this leaves the add link, clear
            // button and test button disabled.
            SetControls();
        }

        private void pwdTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return || e.KeyCode == Keys.Return)
            {
                // The handler ignores its arguments, so nulls are fine; it re-checks both fields
                // itself, so Enter adds nothing when either box is blank even though the link is
                // disabled.
                this.addCredLinkLabel_LinkClicked(null, null);
            }
        }
        
        private void addCredLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Trimming before the emptiness test makes whitespace-only input count as empty;
            // writing the text back raises TextChanged, which reruns SetControls.
            userTextBox.Text = userTextBox.Text.Trim();
            pwdTextBox.Text = pwdTextBox.Text.Trim();
            if (userTextBox.Text != "" && pwdTextBox.Text != "")
            {
                AddCred( userTextBox.Text, pwdTextBox.Text);
                // Clearing the boxes fires TextChanged, and that SetControls call also sees the
                // new row and enables the clear and test buttons, since AddCred itself does not.
                userTextBox.Text = "";
                pwdTextBox.Text = "";
                userTextBox.Focus();
                this.ActiveControl = userTextBox;
            }
        }
        

        /// <summary>
        /// No duplicate check: the same username can be added twice, and each row carries its own
        /// password in Tag.
        /// </summary>
        private void AddCred(string user, string pwd)
        {
            ListViewItem item = new ListViewItem(new string[] { user});
            item.Tag = pwd;
            listView.Items.Add(item);
        }
    

        /// <summary>
        /// Always true, so this screen never blocks moving on.
        /// </summary>
        public bool ValidateControls()
        {
            //Go to the next screen.
            return true;
        }

        #endregion

        #region Wizard Methods

        /// <summary>
        /// With rows ("admin", p1) and ("root", p2), this appends "-vmwarecreds" and then
        /// "admin@E1,root@E2", where E1 and E2 are the EncryptFIPS outputs for p1 and p2; with no
        /// rows nothing is appended.
        /// </summary>
        public void AddFlags(List<string> flags)
        {
            //If no data, just return
            //Don't set -vmwarecreds at all
            if (listView.Items.Count< 1)
            {
                return;
            }

            //format needs to be:
            // user1@encryptedpwd1,...

            List<string> strings = new List<string>();
            foreach (ListViewItem item in listView.Items)
            {
                string encrPass = Utility.EncryptionUtil.EncryptFIPS(item.Tag.ToString());
                string itemStr = string.Format("{0}@{1}", item.SubItems[0].Text, encrPass);
                strings.Add(itemStr);
            }
            flags.Add("-vmwarecreds");
            // The flag name and its value go in as two separate list entries.
            flags.Add(string.Join(",", strings.ToArray()));
        }

        #endregion

        /// <summary>
        /// Rows are appended to whatever the list already holds. Any exception while reading or
        /// splitting the flag value is swallowed, leaving the list as it was before.
        /// </summary>
        public void LoadSettings(List<string> flags)
        {
            try
            {
                string strCreds = MainForm.GetFlagValue(flags, "-vmwarecreds");
                string[] creds = strCreds.Split(',');
                foreach (string cred in creds)
                {
                    try
                    {
                        // "admin@X" splits into two parts and is kept; an entry with no '@' or
                        // with more than one '@' is skipped.
                        string[] credParts = cred.Split('@');
                        if (credParts.Length != 2)
                        {
                            continue;
                        }
                        // If decryption throws, the inner catch drops only this entry and the loop
                        // goes on.
                        string password = Utility.EncryptionUtil.DecryptFIPS(credParts[1]);
                        AddCred(credParts[0], password);
                    }
                    catch
                    {
                    }
                }
            }
            catch
            {
            }
            // AddCred does not update button states, so they are refreshed once after loading.
            SetControls();
        }

        private void hostTextBox_TextChanged(object sender, EventArgs e)
        {
            SetControls();
        }

        private void userTextBox_TextChanged(object sender, EventArgs e)
        {
            SetControls();
        }

        private void SetControls()
        {
            // This is an exact comparison with no trimming, so a space enables the link, but the
            // add handler trims and then rejects it.
            if (userTextBox.Text == "" || pwdTextBox.Text == "")
            {
                addCredLinkLabel.Enabled = false;
            }
            else
            {
                addCredLinkLabel.Enabled = true;
            }
            if (listView.Items.Count < 1)
            {
                clearButton.Enabled = false;
                testButton.Enabled = false;
            }
            else
            {
                clearButton.Enabled = true;
                testButton.Enabled = true;
            }
        }

        private void clearButton_Click(object sender, EventArgs e)
        {
            listView.Items.Clear();
        }

        private void VmwareScreen_Load(object sender, EventArgs e)
        {
            userTextBox.Text = userTextBox.Text.Trim();
            pwdTextBox.Text = pwdTextBox.Text.Trim();
        }


        private void listView_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
            {
                // Selected items are copied first because removing them while enumerating
                // SelectedItems would change that collection during the loop.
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

        private void userTextBox_TextChanged_1(object sender, EventArgs e)
        {
            SetControls();
        }

        private void pwdTextBox_TextChanged(object sender, EventArgs e)
        {
            SetControls();
        }

        private void userTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return || e.KeyCode == Keys.Return)
            {
                // Setting ActiveControl as well as calling Focus moves the focus within this
                // control to the password box.
                pwdTextBox.Focus();
                this.ActiveControl = pwdTextBox;
            }
        }

        private void clearButton_Click_1(object sender, EventArgs e)
        {
            listView.Items.Clear();
        }

        private void testButton_Click(object sender, EventArgs e)
        {
            // Passwords are passed in plain form from the Tags; ShowDialog blocks until the test
            // form closes.
            List<KeyValuePair<string, string>> items = new List<KeyValuePair<string, string>>();
            foreach (ListViewItem item in listView.Items)
            {
                KeyValuePair<string, string> itemKvp = new KeyValuePair<string, string>(item.SubItems[0].Text, item.Tag.ToString());
                items.Add(itemKvp);
            }
            TestVmwareForm f = new TestVmwareForm(items);
            f.ShowDialog();
        }
    }
}
