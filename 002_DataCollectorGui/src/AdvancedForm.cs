/*
 * A troubleshooting dialog that lets the user choose which network and security data collection
 * steps to skip and which internet speed-check sites to test. The constructor adds one checkbox
 * per speed-check site, and every checkbox change runs SetControls, which shows red warnings and
 * disables OK when every network or every security option is checked, or when no site is checked.
 * SetValues copies checkbox states into the public fields and skip lists, and SetChecks copies the
 * fields back into the checkboxes. LoadSettings turns a flag list into checkbox states and then
 * into NdSettings; AddFlags writes NdSettings back out as flags in the same format.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using NetworkDetective;
using Utility;

namespace DataCollectorGui
{
    public partial class AdvancedForm : Form
    {
        /// <summary>
        /// Public results read by the caller after SetValues runs; false means the step is
        /// collected, so the defaults skip nothing.
        /// </summary>
        public bool skipAd = false;
        public bool skipNetwork = false;
        public bool skipSqlServers = false;
        public bool skipEventlogs = false;
        public bool skipInternet = false;
        public bool skipSpeedChecks = false;
        public bool skipIdAgent = false;
        public bool skipWhoIs = false;
        public bool skipDhcp = false;
        public bool skipAdComputers = false;
        public bool skipLogonEvents = false;
        public bool skipVMware = false;
        public bool ignoreScanHost = false;
        /// <summary>
        /// Unlike the other skip fields, no checkbox or flag sets this one; SetValues only reads it
        /// when building skipListSdf.
        /// </summary>
        public bool skipSdfLdf = false;
        public bool skipSdfPort = false;
        public bool skipSdfUrl = false;
        public bool skipSdfWifi = false;
        public bool skipSdfRsop = false;
        public bool skipSdfScreenSaver = false;
        public bool skipSdfUsb = false;
        public bool skipSdfInternet = false;
        /// <summary>
        /// Readable names of the skipped network steps (skipList) and security steps (skipListSdf);
        /// SetValues clears both and refills them on every call.
        /// </summary>
        public List<string> skipList = new List<string>();
        public List<string> skipListSdf = new List<string>();
        /// <summary>
        /// An empty list means no site restriction: either every site is checked or speed checks
        /// are skipped entirely; skipSpeedChecks tells which.
        /// </summary>
        public List<MyNdt> wantedNdtServers = new List<MyNdt>();
        /// <summary>
        /// Number of site checkboxes the constructor created; SetValues compares the checked count
        /// against it to detect that all sites are selected.
        /// </summary>
        public int ndtTotalServers = 0;
        /// <summary>
        /// Kept so LoadSettings can ask the main form to refresh its skip message.
        /// </summary>
        private MainForm _mainForm;
        public AdvancedForm(MainForm mainForm)
        {
            InitializeComponent();
            _mainForm = mainForm;
            this.Icon = mainForm.Icon;
            // In HIPAA or PCI mode, speed checks are forced off: the checkbox is checked and
            // locked, and the site list is disabled.
            if (MainForm.forHipaa || MainForm.forPci)
            { // hipaa users cannot run speed checks
                skipSpeedChecksCheckBox.Enabled = false;
                skipSpeedChecksCheckBox.Checked = true;
                speedCheckGroupBox.Enabled = false;
            }

            // Any exception while listing or adding sites stops further sites from being added;
            // checkboxes already added stay, and ndtTotalServers counts only those.
            try
            {
                List<MyNdt> items = DataCollection.GetSpeedCheckSites();
                // Sites are laid out in columns of ten, 23 pixels apart, starting at y=60; after
                // the tenth site the next column starts 200 pixels to the right. For example, site
                // 11 lands at (209, 60) and site 12 at (209, 83).
                int x = 9;
                int xoffset = 200;
                int yoffset = 60;
                int y = yoffset;
                int yAdd = 23;
                int hindex = 0;
                foreach (MyNdt item in items)
                {
                    // A location that starts with "{" is parsed as JSON and replaced with a
                    // display label built from its city and country. For example,
                    // {"city":"A","country":"B"} becomes "CLOSEST (A, B)", and JSON with neither
                    // key becomes "CLOSEST".
                    if (item.location.StartsWith("{"))
                    {
                        var dict = MyUtility.JsonToDictionary(item.location);
                        List<string> tempText = new List<string>();
                        if (dict.ContainsKey("city")) tempText.Add(dict["city"]);
                        if (dict.ContainsKey("country")) tempText.Add(dict["country"]);
                        if (tempText.Count > 0)
                            item.location = "CLOSEST (" + String.Join(", ", tempText.ToArray()) + ")";
                        else
                            item.location = "CLOSEST";
                    }
                    var cb = new CheckBox();
                    // The handler is attached before Checked is set to true, so each new site
                    // checkbox triggers SetControls once while the dialog is being built.
                    cb.CheckedChanged += ndtCheckBox_CheckedChanged;
                    cb.Text = item.location;
                    // The MyNdt item, including its rewritten location, is stored in Tag;
                    // GetCheckedSites and CheckSiteCheckBoxMatching read it back from there.
                    cb.Tag = item;
                    cb.Checked = true;
                    cb.Location = new Point(x, y);
                    cb.AutoSize = true;
                    y += yAdd;
                    speedCheckGroupBox.Controls.Add(cb);
                    ndtTotalServers++;
                    // hindex counts the sites placed in the current column. Incrementing it to 10
                    // starts a new column.
                    if (++hindex > 9)
                    {
                        hindex = 0;
                        y = yoffset;
                        x += xoffset;
                    }
                }
            }
            catch
            {

            }
            // Sets the warning labels and the OK button for the initial state, with every site
            // checked.
            SetControls();
        }

        /// <summary>
        /// SetValues must run before DialogResult is set, so the caller sees the updated fields
        /// once the dialog returns OK.
        /// </summary>
        private void OkButton_Click(object sender, EventArgs e)
        {
            SetValues();
            this.DialogResult = DialogResult.OK;
            // The form is hidden rather than closed, so the same instance and its public fields
            // stay available to the caller.
            Hide();
        }

        private void SetValues()
        {


            // In HIPAA or PCI mode, skipSpeedChecks is not read from the locked checkbox and keeps
            // its current value.
            if (!MainForm.forHipaa && !MainForm.forPci)
            {
                skipSpeedChecks = skipSpeedChecksCheckBox.Checked;
            }
            skipAd = skipDcCheckBox.Checked;
            skipNetwork = skipNetworkCheckBox.Checked;
            skipSqlServers = skipSqlCheckBox.Checked;
            skipEventlogs = skipEventlogsCheckBox.Checked;
            skipInternet = skipInternetCheckBox.Checked;
            skipIdAgent = skipIdAgentCheckBox.Checked;
            skipWhoIs = skipWhoIsCheckBox.Checked;
            skipDhcp = skipDhcpCheckBox.Checked;
            skipAdComputers = skipAdComputersCheckBox.Checked;
            skipLogonEvents = skipLogonEventsCheckBox.Checked;
            skipVMware = skipVMwareCheckBox.Checked;
            ignoreScanHost = ignoreScanHostCheckBox.Checked;
            skipSdfInternet = skipSdfInternetCheckBox.Checked;
            skipSdfPort = skipSdfPortCheckBox.Checked;
            skipSdfRsop = skipSdfRsopCheckBox.Checked;
            skipSdfScreenSaver = skipSdfScreenSaverCheckBox.Checked;
            skipSdfUrl = skipSdfUrlCheckBox.Checked;
            skipSdfUsb = skipSdfUsbCheckBox.Checked;
            skipSdfWifi = skipSdfWifiCheckBox.Checked;

            skipList.Clear();
            skipListSdf.Clear();
            if (skipAd) skipList.Add("Active Directory");
            if (skipNetwork) skipList.Add("Network");
            if (skipSqlServers) skipList.Add("SQL Servers");
            if (skipEventlogs) skipList.Add("Eventlogs");
            if (skipInternet) skipList.Add("Internet Trace");
            if (skipIdAgent) skipList.Add("ID Agent");
            // Speed-check cases: if checks are skipped, the site list is emptied; if every site is
            // checked, the list is emptied to mean all sites; if none is checked, it counts as
            // skipped; otherwise the run is limited. For example, with 5 sites and 2 checked,
            // wantedNdtServers holds those 2 and "Internet Speed Checks (limited)" is listed.
            if (skipSpeedChecks)
            {
                wantedNdtServers.Clear();
                skipList.Add("Internet Speed Checks");
            }

            else
            {
                // GetCheckedSites returns a new list, so this assignment replaces the previous
                // list object instead of changing it.
                wantedNdtServers = GetCheckedSites();
                if (wantedNdtServers.Count == ndtTotalServers)
                {
                    wantedNdtServers.Clear();
                }
                else
                {
                    if (wantedNdtServers.Count == 0)
                    {
                        skipList.Add("Internet Speed Checks");
                        // A speed check with no sites selected is turned into a full skip here, so
                        // code reading skipSpeedChecks later treats the two cases the same way.
                        skipSpeedChecks = true;
                    }
                    else
                    {
                        skipList.Add("Internet Speed Checks (limited)");
                    }
                }
            }
            if (skipWhoIs) skipList.Add("WhoIs");
            if (skipDhcp) skipList.Add("DHCP");
            if (skipAdComputers) skipList.Add("AD Computer Query");
            if (skipLogonEvents) skipList.Add("Logon Events");
            if (skipVMware) skipList.Add("VMware");
            if (ignoreScanHost) skipList.Add("Scan Host");

            if (skipSdfInternet) skipListSdf.Add("Internet");
            if (skipSdfLdf) skipListSdf.Add("Logins");
            if (skipSdfPort) skipListSdf.Add("Ports");
            if (skipSdfRsop) skipListSdf.Add("RSOP");
            if (skipSdfScreenSaver) skipListSdf.Add("Screen Saver");
            if (skipSdfUrl) skipListSdf.Add("URLs");
            if (skipSdfUsb) skipListSdf.Add("USB");
            if (skipSdfWifi) skipListSdf.Add("Wifi");
        }

        /// <summary>
        /// Restores every checkbox from the public fields, for example to drop edits from a dialog
        /// that was cancelled. Each assignment to Checked can raise CheckedChanged and so run
        /// SetControls.
        /// </summary>
        public void SetChecks()
        {
            if (!MainForm.forHipaa && !MainForm.forPci)
            {
                skipSpeedChecksCheckBox.Checked = skipSpeedChecks;
                // In HIPAA or PCI mode this step is skipped, so the speed checkbox and the site
                // group keep the locked state set in the constructor.
                speedCheckGroupBox.Enabled = NdSettings.ndfChecked;
            }
            // The network options are enabled only when the network collector is selected
            // (NdSettings.ndfChecked), and the security options only when the security collector
            // is selected (sdfChecked).
            optionsGroupBox.Enabled = NdSettings.ndfChecked;
            securityOptionsGroupBox.Enabled = NdSettings.sdfChecked;
            skipDcCheckBox.Checked = skipAd;
            skipNetworkCheckBox.Checked = skipNetwork;
            skipSqlCheckBox.Checked = skipSqlServers;
            skipEventlogsCheckBox.Checked = skipEventlogs;
            skipInternetCheckBox.Checked = skipInternet;
            skipIdAgentCheckBox.Checked = skipIdAgent;
            skipWhoIsCheckBox.Checked = skipWhoIs;
            skipDhcpCheckBox.Checked = skipDhcp;
            skipAdComputersCheckBox.Checked = skipAdComputers;
            skipLogonEventsCheckBox.Checked = skipLogonEvents;
            skipVMwareCheckBox.Checked = skipVMware;
            ignoreScanHostCheckBox.Checked = ignoreScanHost;
            skipSdfInternetCheckBox.Checked = skipSdfInternet;
            skipSdfPortCheckBox.Checked = skipSdfPort;
            skipSdfRsopCheckBox.Checked = skipSdfRsop;
            skipSdfScreenSaverCheckBox.Checked = skipSdfScreenSaver;
            skipSdfUrlCheckBox.Checked = skipSdfUrl;
            skipSdfUsbCheckBox.Checked = skipSdfUsb;
            skipSdfWifiCheckBox.Checked = skipSdfWifi;
            // Starting from Cancel means the dialog reports Cancel if it is closed without
            // pressing OK.
            DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Applies a flag list to the checkboxes; a flag that is missing clears its checkbox. It
        /// then runs SetValues, copies the network results into NdSettings, refreshes the main
        /// form's message and recomputes the warnings.
        /// </summary>
        public void LoadSettings(List<string> flags)
        {
            // If an exception is thrown partway through, the checkboxes not yet reached keep their
            // previous state, and SetValues still runs after the catch.
            try
            {
                skipSdfInternetCheckBox.Checked = MainForm.HaveFlag(flags, "-skipsdfinternet");
                skipSdfPortCheckBox.Checked = MainForm.HaveFlag(flags, "-skipsdfports");
                skipSdfRsopCheckBox.Checked = MainForm.HaveFlag(flags, "-skipsdfrsop");
                skipSdfScreenSaverCheckBox.Checked = MainForm.HaveFlag(flags, "-skipsdfscreensaver");
                skipSdfUrlCheckBox.Checked = MainForm.HaveFlag(flags, "-skipsdfurls");
                skipSdfUsbCheckBox.Checked = MainForm.HaveFlag(flags, "-skipsdfusb");
                skipSdfWifiCheckBox.Checked = MainForm.HaveFlag(flags, "-skipsdfwifi");

                if (MainForm.HaveFlag(flags, "-skipadcomputers")) skipAdComputersCheckBox.Checked = true;
                else skipAdComputersCheckBox.Checked = false;
                if (MainForm.HaveFlag(flags, "-skiplogonevents")) skipLogonEventsCheckBox.Checked = true;
                else skipLogonEventsCheckBox.Checked = false;
                if (MainForm.HaveFlag(flags, "-skipad")) skipDcCheckBox.Checked = true;
                else skipDcCheckBox.Checked = false;
                if (MainForm.HaveFlag(flags, "-skipnetwork")) skipNetworkCheckBox.Checked = true;
                else skipNetworkCheckBox.Checked = false;
                if (MainForm.HaveFlag(flags, "-skipsqlservers")) skipSqlCheckBox.Checked = true;
                else skipSqlCheckBox.Checked = false;
                if (MainForm.HaveFlag(flags, "-skipeventlogs")) skipEventlogsCheckBox.Checked = true;
                else skipEventlogsCheckBox.Checked = false;
                if (MainForm.HaveFlag(flags, "-skipinternet")) skipInternetCheckBox.Checked = true;
                else skipInternetCheckBox.Checked = false;
                if (MainForm.HaveFlag(flags, "-skipidagent")) skipIdAgentCheckBox.Checked = true;
                else skipIdAgentCheckBox.Checked = false;
                // In HIPAA or PCI mode the speed checkbox is cleared here, but SetValues ignores
                // it in that mode, so skipSpeedChecks does not change.
                if (MainForm.forHipaa || MainForm.forPci)
                {
                    skipSpeedChecksCheckBox.Checked = false;
                }
                else
                {
                    if (MainForm.HaveFlag(flags, "-skipspeedchecks"))
                    {
                        skipSpeedChecksCheckBox.Checked = true;
                    }
                    else
                    {
                        skipSpeedChecksCheckBox.Checked = false;
                        // The -ndtservers value has the form "server|location||server|location",
                        // the same format AddFlags writes. If splitting throws, the catch leaves
                        // the site checkboxes unchanged.
                        string servers = MainForm.GetFlagValue(flags, "-ndtservers");
                        try
                        {
                            bool firstTime = true;
                            // Splitting on "||" first gives one "server|location" piece per site.
                            // For example, "a|X||b|Y" becomes "a|X" and "b|Y".
                            string[] servers2 = System.Text.RegularExpressions.Regex.Split(servers, "\\|\\|");
                            foreach (string s in servers2)
                            {
                                try
                                {
                                    string s2 = s.Trim();
                                    string[] s3 = s2.Split(new char[] { '|' });
                                    // A piece that does not split into exactly two parts is
                                    // skipped, so a malformed value leaves the site checkboxes as
                                    // they were.
                                    if (s3.Length != 2) continue;
                                    // All sites are unchecked only once the first valid pair is
                                    // found, so a value with no valid pair never clears the
                                    // defaults.
                                    if (firstTime)
                                    {
                                        CheckAll(speedCheckGroupBox, false);
                                        firstTime = false;
                                    }
                                    CheckSiteCheckBoxMatching(s3[0], s3[1]);
                                }
                                catch { }
                            }
                        }
                        catch
                        {

                        }
                    }
                }
                if (MainForm.HaveFlag(flags, "-skipwhois")) skipWhoIsCheckBox.Checked = true;
                else skipWhoIsCheckBox.Checked = false;
                if (MainForm.HaveFlag(flags, "-skipdhcp")) skipDhcpCheckBox.Checked = true;
                else skipDhcpCheckBox.Checked = false;
                if (MainForm.HaveFlag(flags, "-skipvmware")) skipVMwareCheckBox.Checked = true;
                else skipVMwareCheckBox.Checked = false;
                if (MainForm.HaveFlag(flags, "-ignorescanhost")) ignoreScanHostCheckBox.Checked = true;
                else ignoreScanHostCheckBox.Checked = false;
            }
            catch
            {
            }
            // SetValues rebuilds wantedNdtServers from the checkboxes just loaded, before the
            // values are copied into NdSettings below.
            SetValues();
            NdSettings.skipAdComputers = skipAdComputers;
            NdSettings.skipAd = skipAd;
            NdSettings.skipDhcp = skipDhcp;
            NdSettings.skipLogonEvents = skipLogonEvents;
            NdSettings.skipEventlogs = skipEventlogs;
            NdSettings.skipInternet = skipInternet;
            NdSettings.skipNetwork = skipNetwork;
            NdSettings.skipSpeedChecks = skipSpeedChecks;
            NdSettings.skipIdAgent = skipIdAgent;
            NdSettings.skipSqlServers = skipSqlServers;
            NdSettings.skipWhoIs = skipWhoIs;
            // Only the network options are copied to NdSettings here. AddFlags reads the security
            // options from NdSettings as well, so their values there come from elsewhere.
            NdSettings.ndtServers = wantedNdtServers;
            NdSettings.skipVMware = skipVMware;
            NdSettings.ignoreScanHost = ignoreScanHost;
            _mainForm.SetSkipMsg();
            SetControls();
        }

        /// <summary>
        /// Appends flags built from NdSettings rather than from this form's fields or checkboxes,
        /// so the flags reflect whatever NdSettings holds at the time of the call.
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
                if (NdSettings.skipIdAgent) flags.Add("-skipidagent");
                if (NdSettings.skipSpeedChecks) flags.Add("-skipspeedchecks");
                else
                {
                    // An empty site list means all sites, so no -ndtservers flag is written.
                    // Otherwise the flag is followed by a separate value entry. For example, sites
                    // (s1, L1) and (s2, L2) produce "s1|L1||s2|L2".
                    if (NdSettings.ndtServers.Count > 0)
                    {
                        flags.Add("-ndtservers");
                        string value = NdSettings.ndtServers[0].server + "|" + NdSettings.ndtServers[0].location;
                        for (int i = 1; i < NdSettings.ndtServers.Count; i++)
                        {
                            value += "||" + NdSettings.ndtServers[i].server + "|" + NdSettings.ndtServers[i].location;
                        }
                        flags.Add(value);
                    }
                }
                if (NdSettings.skipSqlServers) flags.Add("-skipsqlservers");
                if (NdSettings.skipWhoIs) flags.Add("-skipwhois");
                if (NdSettings.skipVMware) flags.Add("-skipvmware");
                if (NdSettings.ignoreScanHost) flags.Add("-ignorescanhost");

                if (NdSettings.skipSdfInternet) flags.Add("-skipsdfinternet");
                if (NdSettings.skipSdfPorts) flags.Add("-skipsdfports");
                if (NdSettings.skipSdfRsop) flags.Add("-skipsdfrsop");
                if (NdSettings.skipSdfScreenSaver) flags.Add("-skipsdfscreensaver");
                if (NdSettings.skipSdfUrls) flags.Add("-skipsdfurls");
                if (NdSettings.skipSdfUsb) flags.Add("-skipsdfusb");
                if (NdSettings.skipSdfWifi) flags.Add("-skipsdfwifi");
            }
            catch
            {
            }
        }

        /// <summary>
        /// Only the dynamically added site checkboxes in speedCheckGroupBox are CheckBoxes; the
        /// labels there are skipped. The result follows the order of the group's Controls
        /// collection.
        /// </summary>
        private List<MyNdt> GetCheckedSites()
        {
            // inefficient, but only happens once, so I don't care
            List<MyNdt> sites = new List<MyNdt>();
            foreach (Control c in speedCheckGroupBox.Controls)
            {
                if (c is CheckBox)
                {
#pragma warning disable CS0183
                    var cb = c as CheckBox;
#pragma warning restore CS0183
                    if (cb.Checked)
                    {
                        sites.Add((MyNdt)cb.Tag);
                    }
                }
            }
            return sites;
        }

        /// <summary>
        /// Sets Checked on every CheckBox directly inside the group. Each change raises its
        /// CheckedChanged handler, so SetControls runs once per box that changes. In the options
        /// group this includes the speed-check checkbox.
        /// </summary>
        private void CheckAll(GroupBox gb, bool check)
        {
            foreach (Control c in gb.Controls)
            {
                if (c is CheckBox)
                {
#pragma warning disable CS0183
                    var cb = c as CheckBox;
#pragma warning restore CS0183
                    cb.Checked = check;
                }
            }
        }

        /// <summary>
        /// Context-menu handlers: the "check all" and "uncheck all" items for the speed-check,
        /// network-options and security-options groups.
        /// </summary>
        private void checkAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
            CheckAll(speedCheckGroupBox, true);
        }

        private void uncheckAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
            CheckAll(speedCheckGroupBox, false);
        }

        private void checkAllToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            CheckAll(optionsGroupBox, true);
        }

        private void uncheckAllToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            CheckAll(optionsGroupBox, false);
        }

        private void skipSpeedChecksCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            SetControls();
        }

        /// <summary>
        /// A group with no checkboxes returns true, so an empty group counts as all checked.
        /// </summary>
        public static bool AllCheckboxesAreChecked(GroupBox gb)
        {
            foreach (Control c in gb.Controls)
            {
                if (c is CheckBox)
                {
#pragma warning disable CS0183
                    var cb = c as CheckBox;
#pragma warning restore CS0183
                    if (!cb.Checked)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// A group with no checkboxes returns false, so if no speed-check sites were loaded, the
        /// site warning shows whenever that group is enabled.
        /// </summary>
        public static bool AtLeastOneCheckboxesIsChecked(GroupBox gb)
        {
            foreach (Control c in gb.Controls)
            {
                if (c is CheckBox)
                {
#pragma warning disable CS0183
                    var cb = c as CheckBox;
#pragma warning restore CS0183
                    if (cb.Checked)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Recomputes the warning labels and the OK button from the current checkbox states; every
        /// checkbox change handler ends here.
        /// </summary>
        private void SetControls()
        {
            // The site list follows the skip-speed-checks checkbox only while the network options
            // group is enabled.
            if (optionsGroupBox.Enabled)
            {
                speedCheckGroupBox.Enabled = !skipSpeedChecksCheckBox.Checked;
            }
            OkButton.Enabled = true;
            // All network options checked, or all security options checked, would mean the
            // collector does nothing, so the red label is shown.
            ndfLabel.Visible = AdvancedForm.AllCheckboxesAreChecked(optionsGroupBox);
            sdfLabel.Visible = AdvancedForm.AllCheckboxesAreChecked(securityOptionsGroupBox);
            ndtLabel.Visible = !AdvancedForm.AtLeastOneCheckboxesIsChecked(speedCheckGroupBox);
            // The no-site warning is hidden while the site list is disabled, since the sites are
            // not used then.
            if (!speedCheckGroupBox.Enabled) ndtLabel.Visible = false;
            // Any visible warning keeps OK disabled, so SetValues cannot run from the button while
            // one is shown.
            if (ndfLabel.Visible || sdfLabel.Visible || ndtLabel.Visible)
            {
                OkButton.Enabled = false;
            }
        }

        // inefficient, but I don't care
        private void CheckSiteCheckBoxMatching(string server, string location)
        {
            // Checks every site whose server or location matches, ignoring case, so a location
            // match can check a site with a different server. It never unchecks a site, and a
            // checkbox whose Tag is not a MyNdt is skipped by the catch.
            foreach (Control c in speedCheckGroupBox.Controls)
            {
                try
                {
                    if (c is CheckBox)
                    {
#pragma warning disable CS0183
                        var cb = c as CheckBox;
#pragma warning restore CS0183
                        MyNdt thisSite = c.Tag as MyNdt;
                        if (thisSite.server.ToLower() == server.ToLower() || thisSite.location.ToLower() == location.ToLower())
                        {
                            cb.Checked = true;
                        }
                    }
                }
                catch
                {
                }
            }
        }

        private void toolStripMenuItem1_Click(object sender, EventArgs e)
        {
            CheckAll(securityOptionsGroupBox, true);
        }

        private void toolStripMenuItem2_Click(object sender, EventArgs e)
        {
            CheckAll(securityOptionsGroupBox, false);
        }

        private void optionsContextMenuStrip_Opening(object sender, CancelEventArgs e)
        {

        }

        /// <summary>
        /// Security option checkboxes, network option checkboxes and site checkboxes all route to
        /// SetControls.
        /// </summary>
        private void sdfPortCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            SetControls();
        }

        private void ndfCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            SetControls();
        }

        private void ndtCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            SetControls();

        }
    }
}
