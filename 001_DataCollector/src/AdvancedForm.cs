/*
 * A dialog of ten skip options whose values move between three places: the check boxes, the public
 * bool fields with their display list, and a command-line style flag list together with the static
 * NdSettings values. LoadSettings sets every box from a flag list, then copies the boxes into the
 * fields and NdSettings and asks the main form to refresh its skip message. OK copies the boxes
 * into the fields and hides the form, so the same instance keeps its values, and SetChecks pushes
 * the fields back into the boxes. AddFlags writes flags from NdSettings, not from the fields or
 * boxes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Management;
using System.DirectoryServices;
using System.Security.Cryptography.X509Certificates;
using System.IO;
using DataCollector.Properties;

namespace DataCollector
{
    public partial class AdvancedForm : Form
    {
        /// <summary>
        /// Owning form, used by LoadSettings to refresh the main form's skip message.
        /// </summary>
        private MainForm _mainForm;

        /// <summary>
        /// These fields only change in SetValues, so they hold what the boxes showed at the last OK
        /// or LoadSettings, not live check box state.
        /// </summary>
        public bool skipAd = false;
        public bool skipNetwork = false;
        public bool skipSqlServers = false;
        public bool skipEventlogs = false;
        public bool skipInternet = false;
        public bool skipSpeedChecks = false;
        public bool skipWhoIs = false;
        public bool skipDhcp = false;
        public bool skipAdComputers = false;
        public bool skipLogonEvents = false;
        /// <summary>
        /// Readable names of the options that are on, rebuilt in full by each SetValues call.
        /// </summary>
        public List<string> skipList = new List<string>();

        public AdvancedForm(MainForm mainForm)
        {
            InitializeComponent();
            _mainForm = mainForm;
            this.Icon = mainForm.Icon;
            // With forHipaa set, the speed-check box is checked and hidden, so speed checks are
            // skipped unless LoadSettings later clears the box.
            if (MainForm.forHipaa)
            {
                skipSpeedChecksCheckBox.Visible = false;
                skipSpeedChecksCheckBox.Checked = true;
            }
        }

        /// <summary>
        /// Hide rather than Close keeps this instance and its fields for later reads and reshowing.
        /// </summary>
        private void OkButton_Click(object sender, EventArgs e)
        {
            SetValues();
            this.DialogResult = DialogResult.OK;
            this.Hide();
        }

        /// <summary>
        /// Copies each box into its field, then rebuilds skipList in a fixed order. For example,
        /// with only DHCP and WHOIS checked, skipList becomes "WhoIs", "DHCP", because WhoIs is
        /// tested first.
        /// </summary>
        private void SetValues()
        {
            skipAd = skipDcCheckBox.Checked;
            skipNetwork = skipNetworkCheckBox.Checked;
            skipSqlServers = skipSqlCheckBox.Checked;
            skipEventlogs = skipEventlogsCheckBox.Checked;
            skipInternet = skipInternetCheckBox.Checked;
            skipSpeedChecks = skipSpeedChecksCheckBox.Checked;
            skipWhoIs = skipWhoIsCheckBox.Checked;
            skipDhcp = skipDhcpCheckBox.Checked;
            skipAdComputers = skipAdComputersCheckBox.Checked;
            skipLogonEvents = skipLogonEventsCheckBox.Checked;

            // Clearing first stops names from an earlier call piling up or staying after their box
            // is unchecked.
            skipList.Clear();
            if (skipAd) skipList.Add("Active Directory");
            if (skipNetwork) skipList.Add("Network");
            if (skipSqlServers) skipList.Add("SQL Servers");
            if (skipEventlogs) skipList.Add("Eventlogs");
            if (skipInternet) skipList.Add("Internet Trace");
            if (skipSpeedChecks) skipList.Add("Internet Speed Checks");
            if (skipWhoIs) skipList.Add("WhoIs");
            if (skipDhcp) skipList.Add("DHCP");
            if (skipAdComputers) skipList.Add("AD Computer Query");
            if (skipLogonEvents) skipList.Add("Logon Events");
        }

        /// <summary>
        /// Reverse of SetValues: restores the boxes from the last saved fields, so edits made
        /// without pressing OK are discarded.
        /// </summary>
        public void SetChecks()
        {
            skipDcCheckBox.Checked = skipAd;
            skipNetworkCheckBox.Checked = skipNetwork;
            skipSqlCheckBox.Checked = skipSqlServers;
            skipEventlogsCheckBox.Checked = skipEventlogs;
            skipInternetCheckBox.Checked = skipInternet;
            skipSpeedChecksCheckBox.Checked = skipSpeedChecks;
            skipWhoIsCheckBox.Checked = skipWhoIs;
            skipDhcpCheckBox.Checked = skipDhcp;
            skipAdComputersCheckBox.Checked = skipAdComputers;
            skipLogonEventsCheckBox.Checked = skipLogonEvents;

            // Presets the result to Cancel, so only OkButton_Click leaves it at OK.
            this.DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Every box is set either way, so a flag absent from the list turns its option off rather
        /// than keeping an older choice.
        /// </summary>
        public void LoadSettings(List<string> flags)
        {
            // If a HaveFlag call throws, the boxes after it keep their earlier state, and the code
            // after the catch still runs on whatever the boxes then show.
            try
            {
                if (MainForm.HaveFlag(flags, "-skipadcomputers"))
                    skipAdComputersCheckBox.Checked = true;
                else
                    skipAdComputersCheckBox.Checked = false;

                if (MainForm.HaveFlag(flags, "-skiplogonevents"))
                    skipLogonEventsCheckBox.Checked = true;
                else
                    skipLogonEventsCheckBox.Checked = false;

                if (MainForm.HaveFlag(flags, "-skipad"))
                    skipDcCheckBox.Checked = true;
                else
                    skipDcCheckBox.Checked = false;

                if (MainForm.HaveFlag(flags, "-skipnetwork"))
                    skipNetworkCheckBox.Checked = true;
                else
                    skipNetworkCheckBox.Checked = false;

                if (MainForm.HaveFlag(flags, "-skipsqlservers"))
                    skipSqlCheckBox.Checked = true;
                else
                    skipSqlCheckBox.Checked = false;

                if (MainForm.HaveFlag(flags, "-skipeventlogs"))
                    skipEventlogsCheckBox.Checked = true;
                else
                    skipEventlogsCheckBox.Checked = false;

                if (MainForm.HaveFlag(flags, "-skipinternet"))
                    skipInternetCheckBox.Checked = true;
                else
                    skipInternetCheckBox.Checked = false;

                if (MainForm.HaveFlag(flags, "-skipspeedchecks"))
                    skipSpeedChecksCheckBox.Checked = true;
                else
                    skipSpeedChecksCheckBox.Checked = false;

                if (MainForm.HaveFlag(flags, "-skipwhois"))
                    skipWhoIsCheckBox.Checked = true;
                else
                    skipWhoIsCheckBox.Checked = false;

                if (MainForm.HaveFlag(flags, "-skipdhcp"))
                    skipDhcpCheckBox.Checked = true;
                else
                    skipDhcpCheckBox.Checked = false;
            }
            catch { }

            // SetValues must come before the NdSettings copies, because those copies read the
            // fields it fills from the boxes.
            SetValues();
            NdSettings.skipAdComputers = skipAdComputers;
            NdSettings.skipAd = skipAd;
            NdSettings.skipDhcp = skipDhcp;
            NdSettings.skipLogonEvents = skipLogonEvents;
            NdSettings.skipEventlogs = skipEventlogs;
            NdSettings.skipInternet = skipInternet;
            NdSettings.skipNetwork = skipNetwork;
            NdSettings.skipSpeedChecks = skipSpeedChecks;
            NdSettings.skipSqlServers = skipSqlServers;
            NdSettings.skipWhoIs = skipWhoIs;
            // Called last, once NdSettings and the fields both hold the new values.
            _mainForm.SetSkipMsg();
        }

        /// <summary>
        /// Appends one flag per option that is on in NdSettings and never removes anything. For
        /// example, with skipAd and skipWhoIs set, it adds "-skipad" and then "-skipwhois".
        /// </summary>
        public void AddFlags(List<string> flags)
        {
            try
            {
                if (NdSettings.skipAd) flags.Add("-skipad");
                if (NdSettings.skipAdComputers) flags.Add("-skipadcomputers");
                if (NdSettings.skipDhcp) flags.Add("-skipdhcp");
                if (NdSettings.skipEventlogs) flags.Add("-skipeventlogs");
                if (NdSettings.skipInternet) flags.Add("-skipinternet");
                if (NdSettings.skipLogonEvents) flags.Add("-skiplogonevents");
                if (NdSettings.skipNetwork) flags.Add("-skipnetwork");
                if (NdSettings.skipSpeedChecks) flags.Add("-skipspeedchecks");
                if (NdSettings.skipSqlServers) flags.Add("-skipsqlservers");
                if (NdSettings.skipWhoIs) flags.Add("-skipwhois");
            }
            catch { }
        }
    }
}
