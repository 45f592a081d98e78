/*
 * Collects the IP ranges a network scan will cover, kept as "start-end" strings in a list box, and
 * turns them into command-line style flags. The list starts from the host's detected ranges, and
 * entries come from the text box, a text file import or saved flags; the text box and import paths
 * require four-octet addresses with the end not below the start. OnNext runs ValidateControls,
 * which copies the list into ipRangeList, and OnFinish then builds "-ipranges" and "-threads"
 * flags from that list and the minimal impact box and parses them back into WizardData.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using NetworkDetective;

using System.Linq;

using Microsoft.Win32;
using System.Collections.Generic;
using Utility.Network;
using Utility;

using DataCollectorGuiV2.Wizard;

namespace DataCollectorGuiV2.Screens
{
    public partial class IpRangesScreen : WizardScreen
    {
        MainForm _mainForm;
        public int totalIps = 0;
        int ipCountForWarning = 2000; //Prompt the user if they go over this number

        /// <summary>
        /// Filled only by ValidateControls, so AddFlags reflects the list box as it was at the last
        /// validation, not edits made afterwards.
        /// </summary>
        public List<string> ipRangeList = new List<string>();
        public IpRangesScreen()
        {
            InitializeComponent();

            _mainForm = WizardData.mainForm;
            this.BackColor = System.Drawing.SystemColors.Window;
            
            BuildDefaultIpRange();
        }

        /// <summary>
        /// Replaces the list with the ranges from NetUtilities.BuildIpRangeList, dropping any whose
        /// start address is link-local (169.254.) or loopback (127.0.0).
        /// </summary>
        private void BuildDefaultIpRange()
        {
            ipListBox.Items.Clear();

            List<IpRange> rangesToUse = NetUtilities.BuildIpRangeList();

            foreach (IpRange iprange in rangesToUse)
            {
                if (iprange.Start.ToString().StartsWith("169.254.") || iprange.Start.ToString().StartsWith("127.0.0"))
                {
                    continue;
                }
                else
                    ipListBox.Items.Add(iprange.Start.ToString() + "-" + iprange.End.ToString());
            }
        }

        public bool ValidateControls()
        {
            // Starts from empty so repeated validation does not pile up entries; each list box
            // string is passed through MyUtility.AddToUniqueList.
            ipRangeList.Clear();
            foreach (string range in ipListBox.Items)            
                MyUtility.AddToUniqueList(ipRangeList, range);
            
            if (ipRangeList.Count < 1)
            {
                _mainForm.ShowError("Missing IP Range", "Please add a IP Range to be scanned!");
                return false;
            }

            //
            //Check to see if we need to warn the user if the IP range is too large
            //
            totalIps = MyUtility.GetIpCount(ipRangeList);
            // Above 2000 addresses the user must confirm; a count of 2500 is shown as "2,500"
            // through the "#,##0" format, and any answer but OK keeps the wizard on this page.
            if (totalIps > ipCountForWarning)
            {
                string message = "You are currently about to scan " + totalIps.ToString("#,##0") + " IP addresses. Large ranges can take long periods of time to complete.We recommend running multiple scans on smaller ranges when possible.\n\nDo you wish to continue anyways?";
                if (MessageBox.Show(this, message, "Confirm", MessageBoxButtons.OKCancel, MessageBoxIcon.Error) != DialogResult.OK)
                {
                    return false;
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
            string allRanges = "";
            foreach (string range in ipRangeList)
            {
                if (allRanges != "") allRanges += ",";
                allRanges += range;
            }
            if (allRanges != "")
            {
                flags.Add("-ipranges");
                flags.Add(allRanges);
            }

            // Minimal impact adds no thread flag at all, while normal mode asks for 20 threads;
            // LoadSettings depends on this pairing to restore the checkbox.
            if (!minimalImpactCheckBox.Checked) //Make the default to be 20 if not minimal impact
            {
                flags.Add("-threads");
                flags.Add("20");
            }
        }
        /// <summary>
        /// Reverses AddFlags: splits the -ipranges value on commas and then on dashes, keeping only
        /// pieces with exactly one dash. Any exception from a missing or malformed flag is
        /// swallowed, leaving whatever entries were added before it.
        /// </summary>
        public void LoadSettings(List<string> flags)
        {
            ipListBox.Items.Clear();
            try
            {
                string ranges = MainForm.GetFlagValue(flags, "-ipranges");
                string[] parts = ranges.Split(new char[] { ',' });
                foreach (string iprange in parts)
                {
                    string[] ip = iprange.Split(new char[] { '-' });
                    if (ip.Length == 2)
                    {
                        ipListBox.Items.Add(ip[0] + "-" + ip[1]);
                    }
                }

            }
            catch
            {
                //Do nothing
            }

            //If the thread count is less than 20, then this se to minimal impact mode so the checkbox gets checked
            try
            {
                // Checked first so that a missing or unparsable -threads value means minimal
                // impact; only a parsed value of 20 or more clears it, e.g. "20" or "32" unchecks
                // the box while "8" leaves it checked.
                minimalImpactCheckBox.Checked = true; //Make it default to true on global profile

                string threads = MainForm.GetFlagValue(flags, "-threads");

                int threadsSet = -1;
                if (int.TryParse(threads, out threadsSet))
                {
                    if (threadsSet >= 20) //Turn off if we are normal mode of 20 threads
                        minimalImpactCheckBox.Checked = false;
                }
             }
            catch
            {
                //Do nothing
            }

        }

        private void importButton_Click(object sender, EventArgs e)
        {
            ImportIpAddresses();
        }

        /// <summary>
        /// This command will show an open file dialog & allow a user to import IP addresses
        /// </summary>
        public void ImportIpAddresses()
        {
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Filter = "TXT|*.txt";
            dlg.Title = "Import File";
            dlg.RestoreDirectory = true;

            dlg.ShowDialog();
            // FileName stays empty when the dialog is cancelled, so no import happens.
            if (dlg.FileName != "")
            {              
                //Do the actual import
                ImportIpAddressesFromFile(dlg.FileName);
            }
        }

        /// <summary>
        /// This method will actually do the import of the file provided
        /// Each line should be in the form of START IP-END IP OR just the IP
        /// </summary>
        /// <param name="filename">The path to the file to import</param>
        public void ImportIpAddressesFromFile(string filename)
        {
            try
            {
                string[] lines = System.IO.File.ReadAllLines(filename);
                foreach (string single in lines)
                {
                    //Remove any formatting characters
                    string cleanIp = single.Replace("-", " ");
                    cleanIp = cleanIp.Replace(";", " ");
                    cleanIp = cleanIp.Replace(":", " ");
                    string[] ips = cleanIp.Split(new char[]{' '}, StringSplitOptions.RemoveEmptyEntries);
                    string endIp = "";
                    if (ips.Length == 2)
                    {
                        endIp = ips[1];
                    }
                    else if (ips.Length == 1)
                    {
                        endIp = ips[0];
                    }
                    else
                        continue;

                    if (!ValidateIpRange(ips[0], endIp))
                    {
                        continue;
                    }

                    ipListBox.Items.Add(ips[0] + "-" + endIp);
                }
            }
            catch
            {
                //Do nothing
            }

        }

        /// <summary>
        /// Requires exactly four dot-separated parts before IPAddress.Parse, because Parse also
        /// accepts shorter forms such as "10.1"; any exception from either step yields false.
        /// </summary>
        bool IsValidIpAddress(string ipStr)
        {
            //Quick fail to see if it looks like any kind of IP address at all
            try
            {
                string[] octets = ipStr.Split(new char[] { '.' });
                if (octets.Length != 4)
                    return false;

                //Try to parse the whole thing
                System.Net.IPAddress thisAddress = System.Net.IPAddress.Parse(ipStr);
            }
            catch
            {
                return false;
            }

            return true;
        }
        /// <summary>
        /// Both ends must be valid addresses and, compared as 32-bit numbers through IpToUint, the
        /// end must not be below the start; equal ends form a one-address range.
        /// </summary>
        bool ValidateIpRange(string startIp, string endIp)
        {
            if (!IsValidIpAddress(startIp))
            {
                return false;
            }
            if (!IsValidIpAddress(endIp))
            {
                return false;
            }
           

            //Check to see which one is larger
            System.Net.IPAddress startAddress = new System.Net.IPAddress(1L);
            startAddress = System.Net.IPAddress.Parse(startIp);
            System.Net.IPAddress endAddress = new System.Net.IPAddress(1L);
            endAddress = System.Net.IPAddress.Parse(endIp);

            uint startNum = IpToUint(startAddress.GetAddressBytes());
            uint endNum = IpToUint(endAddress.GetAddressBytes());

            if (endNum < startNum)
            {
                //End address is smaller than the start address
                return false;
            }
            return true;
        }

        public uint IpToUint(byte[] ipBytes)
        {
            ByteConverter converter = new ByteConverter();
            uint total = 0;

            int shiftAmt = 24;
            foreach (byte thisPart in ipBytes)
            {
                if (total == 0)
                {
                    total = (uint)converter.ConvertTo(thisPart, typeof(uint));
                    total = (total << shiftAmt);
                    shiftAmt -= 8;
                    continue;
                }

                if (shiftAmt >= 8)
                    total = total + ((uint)converter.ConvertTo(thisPart, typeof(uint)) << (shiftAmt));
                else
                    total = total + (uint)converter.ConvertTo(thisPart, typeof(uint));

                shiftAmt -= 8;
            }
            return total;
        }

        private void clearButton_Click(object sender, EventArgs e)
        {
            ipListBox.Items.Clear();
        }

        private void addLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            AddIp();
        }

        private void addTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return || e.KeyCode == Keys.Return)
            {
                AddIp();
            }

        }

        private void AddIp()
        {
            addTextBox.Text = addTextBox.Text.Trim();
            if (addTextBox.Text == "") return;

            if (addTextBox.Text.StartsWith("169.254.") || addTextBox.Text.StartsWith("127.0.0"))
            {
                MessageBox.Show("The IP Address range entered is not allowed.", "Invalid IP Range", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }


            string startIp = "";
            string endIp = "";

            if (addTextBox.Text.Contains("-"))
            {
                string[] ips = addTextBox.Text.Split(new char[] { '-' });
                if (ips.Length != 2)
                {
                    InvalidIpRangeAction();
                    return;
                }
                else
                {
                    startIp = ips[0].Trim();
                    endIp = ips[1].Trim();
                }
            }            
            else
            {
                startIp = addTextBox.Text;
                endIp = startIp;
            }

            if (!ValidateIpRange(startIp, endIp))
            {
                InvalidIpRangeAction();
                return;
            }

            string newRange = startIp + "-" + endIp;
            if (!ipListBox.Items.Contains(newRange))
            {
                ipListBox.Items.Add(newRange);
            }
            addTextBox.Text = "";
            addTextBox.SelectionStart = 0;        
        }

        private void InvalidIpRangeAction()
        {
            MessageBox.Show("The following value was not a valid IP Address or IP Address Range:" + System.Environment.NewLine + addTextBox.Text + System.Environment.NewLine + System.Environment.NewLine+"Please enter a single IP Address or an IP Address Range in the form StartingIP-EndingIP.", "Invalid IP Range");
        }

        private void ipListBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
            {
                List<string> itemsToRemove = new List<string>();
                // Selected items are copied first because removing from Items while enumerating
                // SelectedItems would change the collection being enumerated.
                foreach (string item in ipListBox.SelectedItems)
                {
                    itemsToRemove.Add(item);
                }
                foreach (string item in itemsToRemove)
                {
                    ipListBox.Items.Remove(item);
                }
            }
        }

        public override bool OnShow()
        {
            addTextBox.Focus();
            this.ActiveControl = addTextBox;
            return base.OnShow();
        }
    
        #region Wizard Functions

        /// <summary>
        /// Returning false keeps the wizard on this page; this is also where ipRangeList and
        /// totalIps are refreshed before OnFinish reads them.
        /// </summary>
        public override bool OnNext()
        {
            return ValidateControls();
        }

        /// <summary>
        /// Flags are built and then read back with the MyUtility helpers, so WizardData holds the
        /// same values a command line would; with minimal impact there is no -threads flag and 0 is
        /// passed as the fallback.
        /// </summary>
        public override bool OnFinish()
        {
            List<string> flags = new List<string>();
            AddFlags(flags);
            WizardData.ipRanges = MyUtility.ArgGetList(flags, "-ipranges");
            WizardData.netThreads = MyUtility.ArgGetInt(flags, "-threads", 0);
            return base.OnFinish();
        }

        /// <summary>
        /// Saved flags are applied only when WizardData already holds ranges; otherwise the
        /// detected defaults from the constructor stay in place.
        /// </summary>
        public override void LoadSettings()
        {
            if (WizardData.ipRanges.Count > 0) LoadSettings(WizardData.GetRuntimeFlags());
            base.LoadSettings();
        }

        #endregion
}
}
