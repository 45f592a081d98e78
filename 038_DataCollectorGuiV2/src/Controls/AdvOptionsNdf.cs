/*
 * Keeps fourteen toggle checkboxes in sync with static WizardData flags and lets each neighbouring
 * label flip its box when clicked. SaveSettings copies every box into WizardData and LoadSettings
 * copies the same flags back, one flag per box. The speed-check box is special: each change to it
 * is passed, inverted, to the owning AdvancedForm. When MainForm.forHipaa or MainForm.forPci is
 * set, the constructor forces that box on and disables it. The context menu on the control hands
 * the whole control to Helpers.CheckAll to check or uncheck options in bulk.
 */
using System;
using System.Windows.Forms;
using DataCollectorGuiV2.Forms;
using DataCollectorGuiV2.Wizard;

namespace DataCollectorGuiV2.Controls
{
    public partial class AdvOptionsNdf : UserControl
    {
        /// <summary>
        /// Owning form, called from the speed-check CheckedChanged handler, so it must be set
        /// before that checkbox's Checked value changes.
        /// </summary>
        AdvancedForm advForm;

        public int ndtTotalServers = 0;

        public AdvOptionsNdf(AdvancedForm _advForm)
        {
            InitializeComponent();
            // Assigned right after InitializeComponent and before the HIPAA/PCI block, because
            // setting skipSpeedChecksCheckBox.Checked below runs
            // skipSpeedChecksCheckBox_CheckedChanged, which dereferences advForm.
            this.advForm = _advForm;

            // In either HIPAA or PCI mode, speed checks are skipped and the user cannot re-enable
            // them from this control. Setting Checked to true here also calls
            // advForm.EnableSpeedChecks(false) through the CheckedChanged handler.
            if (MainForm.forHipaa || MainForm.forPci)
            {
                skipSpeedChecksCheckBox.Enabled = false;
                skipSpeedChecksLabel.Enabled = false;

                skipSpeedChecksCheckBox.Checked = true;

            }
        }

        #region Label click events
        /// <summary>
        /// Each label handler inverts its paired checkbox, so a click on the text behaves like a
        /// click on the box: false becomes true, true becomes false.
        /// </summary>
        private void skipDcLabel_Click(object sender, EventArgs e)
        {
            skipDcCheckBox.Checked = !skipDcCheckBox.Checked;
        }

        private void skipNetworkLabel_Click(object sender, EventArgs e)
        {
            skipNetworkCheckBox.Checked = !skipNetworkCheckBox.Checked;
        }

        private void skipSqlLabel_Click(object sender, EventArgs e)
        {
            skipSqlCheckBox.Checked = !skipSqlCheckBox.Checked;
        }

        private void skipEventlogsLabel_Click(object sender, EventArgs e)
        {
            skipEventlogsCheckBox.Checked = !skipEventlogsCheckBox.Checked;
        }

        private void skipDhcpLabel_Click(object sender, EventArgs e)
        {
            skipDhcpCheckBox.Checked = !skipDhcpCheckBox.Checked;
        }

        private void skipAdComputersLabel_Click(object sender, EventArgs e)
        {
            skipAdComputersCheckBox.Checked = !skipAdComputersCheckBox.Checked;
        }

        private void skipLogonEventsLabel_Click(object sender, EventArgs e)
        {
            skipLogonEventsCheckBox.Checked = !skipLogonEventsCheckBox.Checked;
        }

        private void skipInternetLabel_Click(object sender, EventArgs e)
        {
            skipInternetCheckBox.Checked = !skipInternetCheckBox.Checked;
        }

        private void skipWhoIsLabel_Click(object sender, EventArgs e)
        {
            skipWhoIsCheckBox.Checked = !skipWhoIsCheckBox.Checked;
        }

        /// <summary>
        /// When the constructor disables skipSpeedChecksLabel in HIPAA/PCI mode, the disabled label
        /// raises no Click, so this toggle cannot undo the forced setting.
        /// </summary>
        private void skipSpeedChecksLabel_Click(object sender, EventArgs e)
        {
            skipSpeedChecksCheckBox.Checked = !skipSpeedChecksCheckBox.Checked;
        }

        private void skipVMwareLabel_Click(object sender, EventArgs e)
        {
            skipVMwareCheckBox.Checked = !skipVMwareCheckBox.Checked;
        }

        private void ignoreScanHostLabel_Click(object sender, EventArgs e)
        {
            ignoreScanHostCheckBox.Checked = !ignoreScanHostCheckBox.Checked;
        }

        private void skipIdAgentLabel_Click(object sender, EventArgs e)
        {
            skipIdAgentCheckBox.Checked = !skipIdAgentCheckBox.Checked;
        }

        private void skipLevel2Label_Click(object sender, EventArgs e)
        {
            skipLevel2CheckBox.Checked = !skipLevel2CheckBox.Checked;
        }
        #endregion


        #region Save/Load settings -------------------------------------------------------------------------
        /// <summary>
        /// Writes the current box states into WizardData. Two names differ: skipDcCheckBox feeds
        /// WizardData.skipAd and skipSqlCheckBox feeds WizardData.skipSqlServers.
        /// </summary>
        public void SaveSettings()
        {
            WizardData.skipAdComputers = skipAdComputersCheckBox.Checked;
            WizardData.skipAd = skipDcCheckBox.Checked;
            WizardData.skipDhcp = skipDhcpCheckBox.Checked;
            WizardData.skipEventlogs = skipEventlogsCheckBox.Checked;
            WizardData.skipIdAgent = skipIdAgentCheckBox.Checked;
            WizardData.skipInternet = skipInternetCheckBox.Checked;
            WizardData.skipLevel2 = skipLevel2CheckBox.Checked;
            WizardData.skipLogonEvents = skipLogonEventsCheckBox.Checked;
            WizardData.skipNetwork = skipNetworkCheckBox.Checked;
            WizardData.skipSpeedChecks = skipSpeedChecksCheckBox.Checked;
            WizardData.skipSqlServers = skipSqlCheckBox.Checked;
            WizardData.skipVMware = skipVMwareCheckBox.Checked;
            WizardData.skipWhoIs = skipWhoIsCheckBox.Checked;

            WizardData.ignoreScanHost = ignoreScanHostCheckBox.Checked;

        }

        /// <summary>
        /// Mirror of SaveSettings, using the same field pairs. Assigning
        /// skipSpeedChecksCheckBox.Checked runs its CheckedChanged handler if the value changes, so
        /// loading also updates advForm's speed-check state.
        /// </summary>
        public void LoadSettings()
        {
            skipAdComputersCheckBox.Checked = WizardData.skipAdComputers;
            skipDcCheckBox.Checked = WizardData.skipAd;
            skipDhcpCheckBox.Checked = WizardData.skipDhcp;
            skipEventlogsCheckBox.Checked = WizardData.skipEventlogs;
            skipIdAgentCheckBox.Checked = WizardData.skipIdAgent;
            skipInternetCheckBox.Checked = WizardData.skipInternet;
            skipLevel2CheckBox.Checked = WizardData.skipLevel2;
            skipLogonEventsCheckBox.Checked = WizardData.skipLogonEvents;
            skipNetworkCheckBox.Checked = WizardData.skipNetwork;
            skipSpeedChecksCheckBox.Checked = WizardData.skipSpeedChecks;
            skipSqlCheckBox.Checked = WizardData.skipSqlServers;
            skipVMwareCheckBox.Checked = WizardData.skipVMware;
            skipWhoIsCheckBox.Checked = WizardData.skipWhoIs;

            ignoreScanHostCheckBox.Checked = WizardData.ignoreScanHost;
        }
        #endregion ----------------------------------------------------------------------------------------

        private void ndtCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            SetControls();

        }

        private void SetControls()
        {

        }

        /// <summary>
        /// Both context menu handlers pass this whole control to Helpers.CheckAll, with true to
        /// check and false to uncheck.
        /// </summary>
        private void checkAllToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            Helpers.CheckAll(this, true);
        }

        private void uncheckAllToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            Helpers.CheckAll(this, false);
        }

        private void skipSpeedChecksCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            // The box means "skip", so the value is negated: checked (skip) calls
            // EnableSpeedChecks(false), and unchecked calls EnableSpeedChecks(true).
            advForm.EnableSpeedChecks(!skipSpeedChecksCheckBox.Checked);
        }
    }
}
