using System;
using System.Drawing;
using System.Windows.Forms;
using DataCollectorGuiV2.Controls;
using DataCollectorGuiV2.Wizard;

namespace DataCollectorGuiV2.Screens
{
    /// <summary>
    /// More credentials for the computers of the network (workgroup or other domains): each
    /// user and password is tried in turn on a computer (-wmicreds).
    /// </summary>
    public class ScanCredentialsScreen : WizardScreen
    {
        ListView credsListView = new ListView();
        MyTextBox userTextBox = new MyTextBox();
        MyTextBox pwdTextBox = new MyTextBox();
        Button addButton = new Button();
        Button deleteButton = new Button();

        public ScanCredentialsScreen()
        {
            screenTitle = "Scan Credentials";
            Font = new Font("Calibri", 12F);
            Label label = new Label();
            label.Text = "Add the credentials to try on each computer besides the Active Directory ones (user as domain\\user or computer\\user).";
            label.Location = new Point(10, 6);
            label.Size = new Size(600, 44);
            userTextBox.Location = new Point(10, 56);
            userTextBox.Width = 220;
            pwdTextBox.Location = new Point(240, 56);
            pwdTextBox.Width = 200;
            pwdTextBox.UseSystemPasswordChar = true;
            addButton.Text = "Add";
            addButton.Location = new Point(450, 54);
            addButton.Click += addButton_Click;
            credsListView.Location = new Point(10, 92);
            credsListView.Size = new Size(430, 190);
            credsListView.View = View.Details;
            credsListView.FullRowSelect = true;
            credsListView.Columns.Add("User", 420);
            deleteButton.Text = "Delete";
            deleteButton.Location = new Point(450, 92);
            deleteButton.Click += (s, e) => { foreach (ListViewItem item in credsListView.SelectedItems) credsListView.Items.Remove(item); };
            Controls.AddRange(new Control[] { label, userTextBox, pwdTextBox, addButton, credsListView, deleteButton });
        }

        private void addButton_Click(object sender, EventArgs e)
        {
            string user = userTextBox.Text.Trim();
            if (user == "" || user.Contains("=") || user.Contains(",") || pwdTextBox.Text.Contains(","))
            {
                WizardData.mainForm.ShowError("Credentials", "Enter a user name and its password (no '=' in the name, no ',' in either).");
                return;
            }
            foreach (ListViewItem existing in credsListView.Items)
            {
                if (existing.Text.ToLower() == user.ToLower()) credsListView.Items.Remove(existing);
            }
            ListViewItem item = new ListViewItem(user);
            item.Tag = pwdTextBox.Text;
            credsListView.Items.Add(item);
            userTextBox.Text = "";
            pwdTextBox.Text = "";
        }

        public override void LoadSettings()
        {
            credsListView.Items.Clear();
            foreach (var kv in WizardData.wmiCreds)
            {
                ListViewItem item = new ListViewItem(kv.Key);
                item.Tag = kv.Value;
                credsListView.Items.Add(item);
            }
            base.LoadSettings();
        }

        public override bool OnFinish()
        {
            WizardData.wmiCreds.Clear();
            foreach (ListViewItem item in credsListView.Items) WizardData.wmiCreds[item.Text] = (string)item.Tag;
            return base.OnFinish();
        }
    }
}
