/*
 * Wizard step where the user chooses which data collectors to run. For the BDR collection type the
 * constructor relabels the built-in checkboxes and hides the security options. For the other
 * listed types it hides the built-in layout and docks a sub-screen over it. SetControls applies
 * the rules that tie the four checkboxes together and disables Next when none is checked; it
 * reruns on every CheckedChanged and on OnShow. OnFinish copies the checkbox states into
 * WizardData, and LoadSettings reads them back.
 */
using System;
using System.Windows.Forms;
using DataCollectorGuiV2.Screens.ScanTypeScreens;
using DataCollectorGuiV2.Wizard;

namespace DataCollectorGuiV2.Screens
{
    public partial class ScanTypeScreen : WizardScreen
    {
        /// <summary>
        /// Re-entry guard for SetControls. SetControls assigns Checked on the local and
        /// network-share boxes, which raises CheckedChanged and calls SetControls again; while this
        /// is true those nested calls do nothing.
        /// </summary>
        bool settingControls = false;

        /// <summary>
        /// Stays null when the built-in checkboxes are used; OnFinish and LoadSettings call it with
        /// ?. so they skip it then.
        /// </summary>
        public ScanTypeSubScreen VariantScreen = null;

        /// <summary>
        /// switch screens based on collection type
        /// </summary>
        /// <param name="collectionType"></param>
        public ScanTypeScreen(CollectionType collectionType)
        {
            InitializeComponent();

            this.screenTitle = "Scan Type";

            // A collection type not listed here keeps the designer layout unchanged, with only the
            // network box checked.
            switch (collectionType)
            {
                // BDR offers only the network and local collectors, and both start checked.
                case CollectionType.COLLECTION_TYPE_BDR:
                    this.sdcCheckBox.Visible = false;
                    this.securityLabel.Visible = false;

                    this.sdcNetCheckBox.Visible = false;
                    this.sdcLabel.Visible = false;
                    this.sdcNetLabel.Visible = false;
                    this.ndcLabel.Text = "BDR Network Data Collector";
                    this.ldcLabel.Text = "BDR Local Computer Data Collector";
                    this.ndcCheckBox.Checked = true;
                    this.ldcCheckBox.Checked = true;

                    this.instructionLabel.Text = "Select the type of BDR data collection to perform.";
                    this.ndcInfoLabel.Text = "Collect network-wide data using remote protocols. Required for BDR Assessments.";
                    this.ldcInfoLabel.Text = "Collect data on the current computer. Typically, used to augment data collection " +
                        "when remote protocols are not available from this computer.";
                    break;

                case CollectionType.COLLECTION_TYPE_PCI:
                    PCIScanTypeScreen pciScreen = new PCIScanTypeScreen(this);
                    this.UseVariantScreen(pciScreen);
                    break;
                case CollectionType.COLLECTION_TYPE_HIPAA:
                    HIPAAScanTypeScreen scanTypeScreen = new HIPAAScanTypeScreen(this);
                    this.UseVariantScreen(scanTypeScreen);
                    break;
                case CollectionType.COLLECTION_TYPE_BRIVOLOR_GDPR:
                    CMHIPAAScanTypeScreen cmHIPAAScreen = new CMHIPAAScanTypeScreen(this);
                    this.UseVariantScreen(cmHIPAAScreen);
                    break;
                case CollectionType.COLLECTION_TYPE_GDPR:
                    GDPRScanTypeScreen gdprScanTypeScreen = new GDPRScanTypeScreen(this);
                    this.UseVariantScreen(gdprScanTypeScreen);
                    break;

                case CollectionType.COLLECTION_TYPE_BRIVOLOR:
                    CMScanTypeScreen cmScanTypeScreen = new CMScanTypeScreen(this);
                    this.UseVariantScreen(cmScanTypeScreen);
                    break;
                case CollectionType.COLLECTION_TYPE_CM_GRC:
                    ComplianceManangerGRCTypeScreen cmgrcScreen = new ComplianceManangerGRCTypeScreen(this);
                    this.UseVariantScreen(cmgrcScreen);
                    break;
            }
        }

        /// <summary>
        /// Sets up scan type sub-screen
        /// </summary>
        /// <param name="screen"></param>
        public void UseVariantScreen(ScanTypeSubScreen screen)
        {
            // Hides every built-in control but keeps it, so OnFinish still copies the hidden
            // checkboxes' states into WizardData. The sub-screen is added after the loop, so it is
            // not hidden.
            foreach (Control ctl in this.Controls)
            {
                ctl.Visible = false;
            }

            this.Controls.Add(screen);
            screen.Dock = DockStyle.Fill;
            VariantScreen = screen;
        }

        #region WizardScreen Overrides

        /// <summary>
        /// Next is enabled before SetControls runs so that SetControls can turn it off again when
        /// nothing is checked.
        /// </summary>
        public override bool OnShow()
        {
            this.wizardEngine.SetForScanTypeScreen();

            WizardData.mainForm.ShowLoadPanel(true);

            this.wizardEngine.SetBackButton(false, true);
            this.wizardEngine.SetNextButton(true, true);
            this.wizardEngine.SetNextButtonText("Next");

            SetControls();

            return base.OnShow();
        }

        /// <summary>
        /// Clicking a description label toggles its checkbox, which raises CheckedChanged and so
        /// reruns SetControls.
        /// </summary>
        private void label2_Click(object sender, EventArgs e)
        {
            this.ndcCheckBox.Checked = !this.ndcCheckBox.Checked;
        }

        private void label7_Click(object sender, EventArgs e)
        {
            this.ldcCheckBox.Checked = !this.ldcCheckBox.Checked;
        }

        private void label8_Click(object sender, EventArgs e)
        {
            this.sdcCheckBox.Checked = !this.sdcCheckBox.Checked;
        }

        private void label9_Click(object sender, EventArgs e)
        {
            this.sdcNetCheckBox.Checked = !this.sdcNetCheckBox.Checked;
        }

        

        /// <summary>
        /// The four selections are stored in WizardData before the sub-screen's OnFinish,
        /// LoadScreens and SetStepsForSelectedScanTypes are called.
        /// </summary>
        public override bool OnFinish()
        {
            WizardData.ndfChecked = this.ndcCheckBox.Checked;
            WizardData.cdfChecked = this.ldcCheckBox.Checked;
            WizardData.sdfChecked = this.sdcCheckBox.Checked;
            WizardData.sdfNetChecked = this.sdcNetCheckBox.Checked;

            //set the steps for next screens
            VariantScreen?.OnFinish();

            this.wizardEngine.LoadScreens(false);

            WizardData.mainForm.ShowLoadPanel(false);
            this.wizardEngine.SetBackButton(true, true);
            this.wizardEngine.SetStepsForSelectedScanTypes();

            return base.OnFinish();
        }

        #endregion


        /// <summary>
        /// Every checkbox change re-applies the dependency rules in SetControls.
        /// </summary>
        private void ndcCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            this.SetControls();
        }

        private void ldcCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            this.SetControls();
        }

        private void sdcCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            this.SetControls();
        }

        private void sdcNetCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            this.SetControls();
        }

        private void SetControls()
        {
            // skip if we are already setting controls
            if (!this.settingControls && this.wizardEngine != null && !this.wizardEngine.loadingSettings)
            {
                this.lcdRequiredLabel.Visible = this.sdcCheckBox.Checked;
                this.settingControls = true; // set false at end of this method

                // network share permissions only need to be selected when there is security collected (to reconcile accounts).
                this.sdcNetCheckBox.Enabled = this.sdcCheckBox.Checked;

                // network share permissions can not be checked when security is unchecked.
                if (!this.sdcCheckBox.Checked)
                {
                    this.sdcNetCheckBox.Enabled = false;
                    this.sdcNetCheckBox.Checked = false;
                }

                // network share permissions can not be checked when network data is checked (ndf is already checking shares).
                if (this.ndcCheckBox.Checked && this.sdcCheckBox.Checked)
                {
                    this.sdcNetCheckBox.Enabled = false;
                    this.sdcNetCheckBox.Checked = true;
                }

                // security collector performs both local and network collection.
                if (this.sdcCheckBox.Checked)
                {
                    this.ldcLabel.Enabled = false;
                    this.ldcInfoLabel.Enabled = false;

                    this.ldcCheckBox.Enabled = false;
                    this.ldcCheckBox.Checked = true;
                }
                else // if the sdc is not checked
                {
                    this.ldcLabel.Enabled = true;
                    this.ldcInfoLabel.Enabled = true;

                    this.ldcCheckBox.Enabled = true;
                }

                // When all four boxes are unchecked, the error panel shows and Next stays visible
                // but is disabled.
                if (!this.ndcCheckBox.Checked && !this.ldcCheckBox.Checked && !this.sdcCheckBox.Checked && !this.sdcNetCheckBox.Checked)
                {
                    this.errPanel.Visible = true;
                    this.wizardEngine.SetNextButton(true, false);
                }
                else
                {
                    this.errPanel.Visible = false;
                    this.wizardEngine.SetNextButton(true, true);
                }

                // These last two assignments set the final enabled state of the network-share box
                // and its label from the security box alone. They replace the Enabled values set
                // in the steps above.
                this.sdcNetCheckBox.Enabled = this.sdcCheckBox.Checked;
                this.sdcNetLabel.Enabled = this.sdcCheckBox.Checked;

                // Clears the guard only at the end, so the CheckedChanged events raised by the
                // assignments above do nothing.
                this.settingControls = false;
            }
        }

        /// <summary>
        /// Load checkbox values from the global settings
        /// </summary>
        public override void LoadSettings()
        {
            // Each assignment can raise CheckedChanged. SetControls skips those calls while the
            // engine reports it is loading settings.
            this.ndcCheckBox.Checked = WizardData.ndfChecked;
            this.ldcCheckBox.Checked = WizardData.cdfChecked;
            this.sdcCheckBox.Checked = WizardData.sdfChecked;
            this.sdcNetCheckBox.Checked = WizardData.sdfNetChecked;

            // After the base checkboxes, the sub-screen, if there is one, restores its own
            // settings.
            VariantScreen?.LoadSettings();

            base.LoadSettings();
        }
    }
}
