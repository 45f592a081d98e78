/*
 * A WinForms user control that keeps a list of SNMP community strings and a timeout, and converts
 * them to and from command-line style flags. LoadSettings fills the list and timeout from a flag
 * list, ValidateControls checks the timeout, and AddFlags writes both back out as flag/value
 * pairs. Entries are added by typing and pressing Enter or clicking Add, by importing a text file,
 * or by resetting to the single default "public". Selected entries are removed with Delete. The
 * owning MainForm supplies flag lookup and error display.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;

namespace DataCollectorGui.Screens {
    public partial class SnmpScreen : UserControl {
        private MainForm _mainForm;
        private Label label6;
        private Button importButton;
        private Button defaultButton;
        private CheckBox pingableCheckBox;
        private Label label1;
        private TextBox timeoutTextBox;
        private LinkLabel defaultLinkLabel;
        private GroupBox groupBox1;
        private Button clearButton;
        private LinkLabel addLinkLabel;
        private ListBox snmpListBox;
        private WaterMarkTextBox addTextBox;
        private System.ComponentModel.IContainer components = null;

        public SnmpScreen(MainForm mainForm)
        {
            InitializeComponent();

            _mainForm = mainForm;

            this.BackColor = SystemColors.Window;

            // Seeds the same single default entry that the Reset to Default button restores.
            snmpListBox.Items.Add("public");
        }

        /// <summary>
        /// Joins the list with commas, so "public" and "private" become "-snmp", "public,private".
        /// An empty list leaves out -snmp entirely, but -snmptimeout is always added with the raw
        /// textbox text, which is not checked here.
        /// </summary>
        public void AddFlags(List<string> flags)
        {
            string snmpString = "";
            foreach (string s in snmpListBox.Items)
            {
                if (snmpString != "") snmpString += ",";
                snmpString += s;
            }

            if (snmpString != "")
            {
                flags.Add("-snmp");
                flags.Add(snmpString);
            }

            flags.Add("-snmptimeout");
            flags.Add(timeoutTextBox.Text);
        }

        public void LoadSettings(List<string> flags)
        {
            snmpListBox.Items.Clear();
            // Any exception from the lookup or split is swallowed, which leaves the list as
            // cleared above.
            try
            {
                string str = MainForm.GetFlagValue(flags, "-snmp");
                string[] items = str.Split(',');
                foreach (string item in items)
                    snmpListBox.Items.Add(item);
            }
            catch { }

            // An empty value falls back to the 10-second default, the same value the Use Default
            // link sets.
            string strSNMPTimeout = MainForm.GetFlagValue(flags, "-snmptimeout");
            if (strSNMPTimeout != "")
                timeoutTextBox.Text = strSNMPTimeout;
            else
                timeoutTextBox.Text = "10";
        }

        public void ImportSnmp()
        {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Filter = "TXT|*.txt";
            ofd.Title = "Import File";
            ofd.RestoreDirectory = true;
            ofd.ShowDialog();
            // A cancelled dialog leaves FileName empty, so nothing is imported.
            if (ofd.FileName != "")
                ImportSnmpFromFile(ofd.FileName);
        }

        public void ImportSnmpFromFile(string filename)
        {
            // Lines are trimmed, and blank lines and repeats within the file are dropped, so "a",
            // " a " and "" yield one "a". Strings already in the list are not checked, and read
            // errors are silently ignored.
            try
            {
                List<string> snmpStringList = new List<string>();
                string[] lines = File.ReadAllLines(filename);
                foreach (string line in lines)
                {
                    string snmp = line.Trim();
                    if (snmp != "" && !snmpStringList.Contains(snmp))
                        snmpStringList.Add(snmp);
                }

                foreach (string snmp in snmpStringList)
                    snmpListBox.Items.Add(snmp);
            }
            catch { }
        }

        private void importButton_Click(object sender, EventArgs e)
        {
            ImportSnmp();
        }

        private void defaultButton_Click(object sender, EventArgs e)
        {
            snmpListBox.Items.Clear();
            snmpListBox.Items.Add("public");
        }

        private void defaultLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            timeoutTextBox.Text = "10";
        }

        public bool ValidateControls()
        {
            // The trimmed text is written back first, so " 30 " is stored as "30". Non-numeric
            // text such as "abc" or "5.5" fails TryParse, and 0 or 61 fail the range check.
            timeoutTextBox.Text = timeoutTextBox.Text.Trim();
            int num = -1;

            if (timeoutTextBox.Text == "" || !int.TryParse(timeoutTextBox.Text, out num) || num < 1 || num > 60)
            {
                _mainForm.ShowError("SNMP Timeout", "Please enter a numeric value between 1 and 60 for SNMP Timeout.");
                return false;
            }

            return true;
        }

        private void clearButton_Click(object sender, EventArgs e)
        {
            snmpListBox.Items.Clear();
        }

        private void addLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            AddSnmp();
        }

        private void snmpListBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
            {
                // Selected items are copied first because removing items while enumerating
                // SelectedItems would change the collection being iterated.
                List<string> itemsToRemove = new List<string>();
                foreach (string item in snmpListBox.SelectedItems)
                {
                    itemsToRemove.Add(item);
                }

                foreach (string item in itemsToRemove)
                {
                    snmpListBox.Items.Remove(item);
                }
            }
        }

        /// <summary>
        /// Blank input is ignored. Exact, case-sensitive duplicates are not added, but the box is
        /// cleared either way.
        /// </summary>
        private void AddSnmp()
        {
            addTextBox.Text = addTextBox.Text.Trim();
            if (addTextBox.Text == "") return;

            if (!snmpListBox.Items.Contains(addTextBox.Text))
            {
                snmpListBox.Items.Add(addTextBox.Text);
            }

            addTextBox.Text = "";
            addTextBox.SelectionStart = 0;
        }

        private void addTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return || e.KeyCode == Keys.Enter)
            {
                AddSnmp();
            }
        }

        /// <summary>
        /// Setting ActiveControl as well as Focus makes typing go to the entry box when the screen
        /// is shown.
        /// </summary>
        public void OnShow()
        {
            addTextBox.Focus();
            ActiveControl = addTextBox;
        }
    }
}
