/*
 * A settings panel holding a grid of SNMP community strings and a timeout text box, converted to
 * and from a flag list. The grid starts with "public"; the user can edit it, reset it, or append
 * lines from a text file. AddFlags and LoadSettings pair up: one writes "-snmp" as a comma-joined
 * value plus "-snmptimeout", and the other reads them back. ValidateControls trims and checks the
 * timeout, and AddFlags copies that text unchanged.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Management;
using System.Collections.Generic;
using DataCollector.Properties;

namespace DataCollector.Screens
{
    public partial class SnmpScreen : UserControl
    {
        private MainForm _mainForm;

        public SnmpScreen(MainForm mainForm)
        {
            InitializeComponent();
            _mainForm = mainForm;
            this.BackColor = System.Drawing.SystemColors.Window;
            dgv.Rows.Add("public");
        }

        /// <summary>
        /// Joins each non-null cell with commas. The grid's empty new-row has a null value and is
        /// skipped. For example, rows "public" and "private" give "-snmp" followed by
        /// "public,private". With no strings, "-snmp" is left out, but the timeout pair is always
        /// added.
        /// </summary>
        public void AddFlags(List<string> flags)
        {
            string snmp = "";
            foreach (DataGridViewRow row in dgv.Rows)
            {
                if (row.Cells[0].Value != null)
                {
                    if (snmp != "") snmp += ",";
                    snmp += row.Cells[0].Value.ToString();
                }
            }
            if (snmp != "")
            {
                flags.Add("-snmp");
                flags.Add(snmp);
            }

            flags.Add("-snmptimeout");
            flags.Add(timeoutTextBox.Text);
        }

        /// <summary>
        /// The grid is cleared first, so if reading "-snmp" throws, the list stays empty instead of
        /// keeping old rows.
        /// </summary>
        public void LoadSettings(List<string> flags)
        {
            dgv.Rows.Clear();
            try
            {
                string snmp = MainForm.GetFlagValue(flags, "-snmp");
                foreach (string comm in snmp.Split(new char[] { ',' }))
                    dgv.Rows.Add(comm);
            }
            catch { }

            // An empty timeout value falls back to the default of 10 seconds.
            string snmpTimeout = MainForm.GetFlagValue(flags, "-snmptimeout");
            if (snmpTimeout != "")
                timeoutTextBox.Text = snmpTimeout;
            else
                timeoutTextBox.Text = "10";
        }

        public void ImportSnmp()
        {
            OpenFileDialog fd = new OpenFileDialog();
            fd.Filter = "TXT|*.txt";
            fd.Title = "Import File";
            fd.RestoreDirectory = true;
            fd.ShowDialog();

            // The dialog's result is not checked; a cancelled dialog leaves FileName empty, so
            // nothing is imported.
            if (fd.FileName != "")
                ImportSnmpFromFile(fd.FileName);
        }

        /// <summary>
        /// Trims each line and drops repeats within the file only, then appends the rows after the
        /// existing ones. Rows are added only after the whole file has been read, so a failed read
        /// adds none.
        /// </summary>
        public void ImportSnmpFromFile(string filename)
        {
            try
            {
                List<string> lines = new List<string>();
                foreach (string line in File.ReadAllLines(filename))
                {
                    string l = line.Trim();
                    if (!lines.Contains(l))
                        lines.Add(l);
                }
                foreach (string line in lines)
                    dgv.Rows.Add(line);
            }
            catch { }
        }

        private void importButton_Click(object sender, System.EventArgs e)
        {
            ImportSnmp();
        }

        private void defaultButton_Click(object sender, EventArgs e)
        {
            dgv.Rows.Clear();
            dgv.Rows.Add("public");
        }

        private void defaultLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            timeoutTextBox.Text = "10";
        }

        /// <summary>
        /// The trimmed text is written back into the box, so AddFlags later sends it trimmed. "0",
        /// "61" and "abc" fail and "30" passes, because a value must parse and fall within 1 to 60.
        /// </summary>
        public bool ValidateControls()
        {
            timeoutTextBox.Text = timeoutTextBox.Text.Trim();
            int seconds = -1;
            if (timeoutTextBox.Text == "" || !int.TryParse(timeoutTextBox.Text, out seconds) || seconds < 1 || seconds > 60)
            {
                _mainForm.ShowError("SNMP Timeout", "Please enter a numeric value between 1 and 60 for SNMP Timeout.");
                return false;
            }
            return true;
        }
    }
}
