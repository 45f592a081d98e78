/*
 * A WinForms control that lets the user edit start and end IPv4 addresses in a two-column grid and
 * turns them into scanner command-line flags. The grid is filled with default ranges on
 * construction and on reset, from saved flags in LoadSettings, or from a text file. Every fill
 * ends with RemoveDups, which rebuilds the grid without exact duplicate rows. ValidateControls
 * must run before AddFlags, because it rebuilds the shared ipRangeList and totalIps from the grid,
 * and AddFlags writes only what that list holds. The minimal impact check box maps to the absence
 * or presence of a "-threads 20" flag pair.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Management;
using System.Net;
using System.Windows.Forms;
using NetworkDetectiveDll;
using Utility;
using Utility.Network;

namespace DataCollector.Screens
{
    public partial class IpRangesScreen : UserControl
    {
        /// <summary>
        /// Used to show validation errors.
        /// </summary>
        private MainForm _mainForm;
        /// <summary>
        /// Set by ValidateControls whenever at least one range was collected. It is set even if the
        /// user then cancels the large-scan prompt.
        /// </summary>
        public int totalIps = 0;
        /// <summary>
        /// Address count above which ValidateControls asks the user to confirm before continuing.
        /// </summary>
        private int ipCountForWarning = 2000;
        /// <summary>
        /// Ranges as "start-end" strings, rebuilt by ValidateControls and read by AddFlags.
        /// </summary>
        public List<string> ipRangeList = new List<string>();

        public IpRangesScreen(MainForm mainForm)
        {
            InitializeComponent();
            this._mainForm = mainForm;
            BackColor = System.Drawing.SystemColors.Window;
            BuildDefaultIpRange();
        }

        private void BuildDefaultIpRange()
        {
            // Clearing first makes a reset replace the grid rather than append to it.
            dgv.Rows.Clear();

            List<IpRange> ips = NetUtilities.BuildIpRangeList();
            foreach (IpRange ipRange in ips)
            {
                dgv.Rows.Add(ipRange.Start.ToString(), ipRange.End.ToString());
            }
            RemoveDups();
        }

        /// <summary>
        /// Returns true only when every non-blank row holds two parsable addresses with start not
        /// above end, at least one range was collected, and the user accepts any large-scan
        /// warning. It stops at the first bad row and puts that cell into edit mode.
        /// </summary>
        public bool ValidateControls()
        {
            ipRangeList.Clear();
            foreach (DataGridViewRow row in dgv.Rows)
            {
                string startIp = "";
                string endIp = "";

                try
                {
                    // Rows whose two cells are both null, such as the grid's empty new row, are
                    // skipped.
                    if (row.Cells[0].Value == null && row.Cells[1].Value == null)
                    {
                        continue;
                    }

                    // If only one of the two cells is null, ToString throws and the catch block
                    // reports the row.
                    startIp = row.Cells[0].Value.ToString();
                    startIp = startIp.Trim();
                    endIp = row.Cells[1].Value.ToString();
                    endIp = endIp.Trim();

                    // Blank rows are skipped only once a range is collected; a blank row before
                    // any range goes on to fail the start address check.
                    if (startIp == "" && endIp == "" && ipRangeList.Count > 0)
                        continue;

                    if (!NetUtilities.IsValidIP(startIp))
                    {
                        _mainForm.ShowError("Invalid Starting IP Address", "Please enter a valid Starting IP Address");
                        dgv.CurrentCell = dgv[0, row.Index];
                        dgv.BeginEdit(false);
                        return false;
                    }

                    if (!NetUtilities.IsValidIP(endIp))
                    {
                        _mainForm.ShowError("Invalid Ending IP Address", "Please enter a valid Ending IP Address");
                        dgv.CurrentCell = dgv[1, row.Index];
                        dgv.BeginEdit(false);
                        return false;
                    }

                    IPAddress ip = new IPAddress(1);
                    ip = IPAddress.Parse(startIp);

                    IPAddress ip2 = new IPAddress(1);
                    ip2 = IPAddress.Parse(endIp);

                    uint ip1num = NetUtilities.IpToUint(ip.GetAddressBytes());
                    uint ip2num = NetUtilities.IpToUint(ip2.GetAddressBytes());

                    if (ip2num < ip1num)
                    {
                        _mainForm.ShowError("Invalid IP Address Range", "The starting IP Address must be lower than the ending IP Address");
                        dgv.CurrentCell = dgv[1, row.Index];
                        dgv.BeginEdit(false);
                        return false;
                    }

                    // The same "start-end" form is split on '-' by LoadSettings and RemoveDups.
                    string range = startIp + "-" + endIp;

                    if (!ipRangeList.Contains(range))
                        ipRangeList.Add(range);
                }
                catch
                {
                    // Picks the message by whether the start text is a valid IP; otherwise it
                    // blames the end cell.
                    if (startIp == "" && endIp == "" && ipRangeList.Count > 0)
                        continue;

                    if (!NetUtilities.IsValidIP(startIp))
                    {
                        _mainForm.ShowError("Invalid Starting IP Address", "Please enter a valid Starting IP Address");
                        dgv.CurrentCell = dgv[0, row.Index];
                        dgv.BeginEdit(false);

                    }
                    else
                    {
                        _mainForm.ShowError("Invalid Ending IP Address", "Please enter a valid Ending IP Address");
                        dgv.CurrentCell = dgv[1, row.Index];
                        dgv.BeginEdit(false);
                    }
                    return false;
                }
            }

            if (ipRangeList.Count < 1)
            {
                _mainForm.ShowError("Missing IP Range", "Please add a IP Range to be scanned!");
                dgv.CurrentCell = dgv[0, 0];
                dgv.BeginEdit(false);
                return false;
            }
            else
            {
                // For example, a count of 4096 exceeds 2000 and triggers the prompt.
                totalIps = MyUtility.GetIpCount(ipRangeList);
                if (totalIps > ipCountForWarning)
                {
                    string message = "You are currently about to scan " + totalIps.ToString("#,##0") + " IP addresses. Large ranges can take long periods of time to complete." +
                        "We recommend running multiple scans on smaller ranges when possible.\n\nDo you wish to continue anyways?";
                    
                    // Any result other than OK, including closing the box, aborts validation.
                    if (MessageBox.Show(this, message, "Confirm", MessageBoxButtons.OKCancel, MessageBoxIcon.Hand) != DialogResult.OK)
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        private void defaultButton_Click(object sender, EventArgs e)
        {
            BuildDefaultIpRange();
        }

        public void AddFlags(List<string> flags)
        {
            string ipRange = "";

            foreach (var range in ipRangeList)
            {
                if (ipRange != "") ipRange += ",";
                ipRange += range;
            }
            if (ipRange != "")
            {
                flags.Add("-ipranges");
                flags.Add(ipRange);
            }

            // When minimal impact is checked, no thread flag is written at all.
            if (!minimalImpactCheckBox.Checked)
            {
                flags.Add("-threads");
                flags.Add("20");
            }
        }


        /// <summary>
        /// Reverses AddFlags: it splits "-ipranges" on ',' and then on '-' into grid rows. Any
        /// exception while reading ranges leaves the grid with whatever rows were added before it.
        /// </summary>
        public void LoadSettings(List<string> flags)
        {
            dgv.Rows.Clear();

            try
            {

                string ipRange = MainForm.GetFlagValue(flags, "-ipranges");

                string[] ranges = ipRange.Split(',');

                foreach (string range in ranges)
                {
                    string[] ips = range.Split('-');
                    // Entries that do not split into exactly two parts are dropped. Addresses are
                    // not validated here; ValidateControls checks them later.
                    if (ips.Length == 2)
                    {
                        dgv.Rows.Add(ips[0], ips[1]);
                    }
                }
            }
            catch
            {
            }

            try
            {

                // Minimal impact is the default. Only a parsable thread value of 20 or more clears
                // it, so a missing or bad "-threads" keeps it checked, matching what AddFlags
                // writes.
                minimalImpactCheckBox.Checked = true;

                string val = MainForm.GetFlagValue(flags, "-threads");
       
                int threadValue = -1;
                if (int.TryParse(val, out threadValue))
                {
                    if (threadValue >= 20)
                        minimalImpactCheckBox.Checked = false;
                }
            }
            catch
            {
            }

            RemoveDups();
        }

        private void importButton_Click(object sender, EventArgs e)
        {
            ImportIpAddresses();
        }

        public void ImportIpAddresses()
        {
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Filter = "TXT|*.txt";
            dlg.Title = "Import File";
            dlg.RestoreDirectory = true;
            // The dialog result is ignored; an unchanged empty FileName is what signals a cancel.
            dlg.ShowDialog();
            if (dlg.FileName != "")
                ImportIpAddressesFromFile(dlg.FileName);
        }

        public void ImportIpAddressesFromFile(string filename)
        {
            try
            {
                    string[] lines = File.ReadAllLines(filename);

                    foreach (var line in lines)
                    {
                        string buff = line.Replace("-", " ");
                        buff = buff.Replace(";", " ");
                        buff = buff.Replace(":", " ");

                        string[] parts = buff.Split(new char[] { ' ' }, System.StringSplitOptions.RemoveEmptyEntries);
                        if (parts.Length != 2)
                            continue;

                        if (!ValidateIpRange(parts[0], parts[1]))
                            continue;

                        dgv.Rows.Add(parts[0], parts[1]);
                    }
            }
            catch
            {
            }

            RemoveDups();
        }


        /// <summary>
        /// Requiring exactly four dot-separated parts rejects short forms such as "10.1", which
        /// IPAddress.Parse would otherwise accept.
        /// </summary>
        private bool IsValidIpAddress(string ipStr)
        {
            try
            {
                string[] parts2 = ipStr.Split('.');

                if (parts2.Length != 4)
                    return false;

                IPAddress ip = IPAddress.Parse(ipStr);
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Makes the same address and order checks as ValidateControls, but silently, so that
        /// import can skip bad lines.
        /// </summary>
        private bool ValidateIpRange(string startIp, string endIp)
        {
            if (!IsValidIpAddress(startIp))
            {
                return false;
            }

            if (!IsValidIpAddress(endIp))
            {
                return false;
            }

            IPAddress ip = new IPAddress(1);
            ip = IPAddress.Parse(startIp);

            IPAddress ip2 = new IPAddress(1);
            ip2 = IPAddress.Parse(endIp);

            uint ip1num = IpToUint(ip.GetAddressBytes());
            uint ip2num = IpToUint(ip2.GetAddressBytes());
            if (ip2num < ip1num)
            {
                return false;
            }

            return true;
        }

        public uint IpToUint(byte[] ipBytes)
        {
            ByteConverter converter = new ByteConverter();
            uint result = 0; int shift = 24;
            foreach (byte b in ipBytes)
            {
                if (result == 0)
                {
                    result = (uint)converter.ConvertTo(b, typeof(uint)) << shift;
                    shift -= 8;
                }
                else
                {
                    // Once shift reaches 0 the byte is added as is, filling the lowest eight bits.
                    if (shift >= 8)
                        result += (uint)converter.ConvertTo(b, typeof(uint)) << shift;
                    else
                        result += (uint)converter.ConvertTo(b, typeof(uint));

                    shift -= 8;
                }
            }
            return result;

        }

        /// <summary>
        /// Reads trimmed "start-end" keys from the grid, keeps the first occurrence of each in
        /// order, and rebuilds the grid from them. The local list shadows the field, so ipRangeList
        /// is not changed. A row with only one null cell throws inside the inner try and is
        /// dropped.
        /// </summary>
        private void RemoveDups()
        {
            try
            {
                List<string> ipRangeList = new List<string>();
                foreach (DataGridViewRow row in dgv.Rows)
                {
                    string startIp = "";
                    string endIp = "";

                    try
                    {
                        if (row.Cells[0].Value == null && row.Cells[1].Value == null)
                        {
                            continue;
                        }

                        startIp = row.Cells[0].Value.ToString();
                        startIp = startIp.Trim();
                        endIp = row.Cells[1].Value.ToString();
                        endIp = endIp.Trim();

                        string range = startIp + "-" + endIp;

                        if (!ipRangeList.Contains(range))
                            ipRangeList.Add(range);
                    }
                    catch
                    {
                    }
                }


                dgv.Rows.Clear();

                foreach (string range in ipRangeList)
                {
                    string[] parts = range.Split('-');
                    // A cell value containing '-' splits into more than two parts, so that row is
                    // not re-added.
                    if (parts.Length != 2)
                        continue;

                    dgv.Rows.Add(parts[0], parts[1]);
                }
            }
            catch
            {
            }
        }

        private void clearButton_Click(object sender, EventArgs e)
        {
            // Leaves only the empty new row, so ValidateControls will then report a missing range.
            dgv.Rows.Clear();
        }
    }
}
