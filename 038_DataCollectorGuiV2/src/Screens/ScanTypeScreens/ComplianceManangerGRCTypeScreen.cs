/*
 * Offers a quick-or-deep choice for a local-computer scan. Deep-only controls cover data
 * categories, drive encryption detection and advanced file options, and the result is written into
 * the shared WizardData when the wizard finishes. Deep being checked or unchecked decides which
 * controls are enabled, and checking Quick clears the deep selections. LoadCmGrcSettings can
 * pre-select controls from a flag list. OnFinish reads the controls plus three private fields that
 * hold the advanced options, which are edited only through a modal dialog.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DataCollectorGuiV2.Wizard;
using Utility;

namespace DataCollectorGuiV2.Screens.ScanTypeScreens
{
    public partial class ComplianceManangerGRCTypeScreen : ScanTypeSubScreen
    {
        private ScanTypeScreen parent;
        private Label label4;
        private Label LocalLabel;
        private Controls.MyGroupBox DataCollectorSettingsGroup;
        private Label DriveEncryptionLabel;
        private Panel cmLocalPanel;
        private Label cmDeepLabel;
        private Label cmQuickLabel;
        private Controls.MyRadioButton cmDeepRadio;
        private Controls.MyRadioButton cmQuickRadio;
        private Label label3;
        private Label DeepScanTypeLabel;
        private Label hipaaLabel;
        private Controls.MyCheckBox hipaaCheckbox;
        private Label PiiLabel;
        private Controls.MyCheckBox piiCheckbox;
        private Label GDPRLabel;
        private Controls.MyCheckBox gdprCheckbox;
        private Label cardHolderLabel;
        private Controls.MyCheckBox cardCheckbox;
        private Label EnableEncryptionLabel;
        private Controls.MyCheckBox EncryptionButton;
        private Button AdvancedOptionButton;

        /// <summary>
        /// Advanced deep-scan options are kept here rather than in controls. They are set by
        /// LoadCmGrcSettings and the advanced dialog; SetAllToUnchecked clears the two flags.
        /// </summary>
        private bool IncludeZip = false;
        private bool IncludePdf = false;
        /// <summary>
        /// Also the fallback passed to ArgGetInt. SetAllToUnchecked does not reset it, so it
        /// survives a switch to Quick.
        /// </summary>
        private int PdfTimeout = 5;

        public ComplianceManangerGRCTypeScreen(ScanTypeScreen scanTypeScreen)
        {
            InitializeComponent();

            // Must run after InitializeComponent because it reads cmDeepRadio. The designer checks
            // Quick, so every deep-only control starts disabled, including piiCheckbox, which the
            // designer leaves enabled.
            FlipEnableFlagForDeep();
            parent = scanTypeScreen;

        }

        /// <summary>
        /// Toggles the encryption checkbox only while the deep-only controls are enabled.
        /// </summary>
        private void EnableEncryptionDetectionLabel_Click(object sender, EventArgs e)
        {
            if (EncryptionButton.Enabled)
            {
                EncryptionButton.Checked = !EncryptionButton.Checked;
            }
        }


        /// <summary>
        /// Flags only switch options on, and absent flags leave controls untouched. PDF and ZIP
        /// work the other way: each is included unless its skip flag is present. For example,
        /// {"-cmDeep","-pci","-skipzip"} checks Deep and PCI, sets IncludePdf, and leaves
        /// IncludeZip as it was.
        /// </summary>
        public void LoadCmGrcSettings(List<string> flags)
        {
            if (MyUtility.ArgHave(flags, "-cmDeep"))
            {
                cmDeepRadio.Checked = true;
            }
            if (MyUtility.ArgHave(flags, "-pci"))
            {
                cardCheckbox.Checked = true;
            }
            if (MyUtility.ArgHave(flags, "-hipaadeep"))
            {
                hipaaCheckbox.Checked = true;
            }
            if (MyUtility.ArgHave(flags, "-pii"))
            {
                piiCheckbox.Checked = true;
            }

            if (MyUtility.ArgHave(flags, "-encrypteddrive"))
            {
                EncryptionButton.Checked = true;
            }

            if (MyUtility.ArgHave(flags, "-gdprdeep"))
            {
                gdprCheckbox.Checked = true;
            }

            if (!MyUtility.ArgHave(flags, "-skippdf"))
            {
                IncludePdf = true;
            }
            if (!MyUtility.ArgHave(flags, "-skipzip"))
            {
                IncludeZip = true;
            }


            if (MyUtility.ArgHave(flags, "-pdftimeout"))
            {

                // Falls back to 5 if the value cannot be read as an integer.
                PdfTimeout = MyUtility.ArgGetInt(flags, "-pdftimeout",5);
            }
        }

        /// <summary>
        /// Fires when Deep is checked and when it is unchecked, so the deep-only controls follow
        /// the radio in both directions.
        /// </summary>
        private void cmDeepRadio_CheckedChanged(object sender, EventArgs e)
        {
            FlipEnableFlagForDeep();
        }

        /// <summary>
        /// A single flag drives every deep-only control, the Advanced Options button included.
        /// </summary>
        private void FlipEnableFlagForDeep()
        {
            var flag = cmDeepRadio.Checked;
            DeepScanTypeLabel.Enabled = flag;
            hipaaLabel.Enabled = flag;
            cardHolderLabel.Enabled = flag;
            GDPRLabel.Enabled = flag;
            PiiLabel.Enabled = flag;
            hipaaCheckbox.Enabled = flag;
            cardCheckbox.Enabled = flag;
            gdprCheckbox.Enabled = flag;
            piiCheckbox.Enabled = flag;
            EncryptionButton.Enabled = flag;
            EnableEncryptionLabel.Enabled = flag;
            DriveEncryptionLabel.Enabled = flag;
            AdvancedOptionButton.Enabled = flag;
        }

        private void cardHolderLabel_Click(object sender, EventArgs e)
        {
            cardCheckbox.Checked = !cardCheckbox.Checked;
        }

        private void GDPRLabel_Click(object sender, EventArgs e)
        {
            gdprCheckbox.Checked = !gdprCheckbox.Checked;
        }

        private void PiiLabel_Click(object sender, EventArgs e)
        {
            piiCheckbox.Checked = !piiCheckbox.Checked;
        }

        private void hipaaLabel_Click(object sender, EventArgs e)
        {
            hipaaCheckbox.Checked = !hipaaCheckbox.Checked;
        }

        /// <summary>
        /// The dialog is seeded with the current values. Zip and PDF are read back however the
        /// dialog was closed, but the timeout is kept only when PDF is included, so turning PDF off
        /// preserves the earlier timeout.
        /// </summary>
        private void AdvancedOptionButton_Click(object sender, EventArgs e)
        {
            AdvancedDeepScanOptions advancedDeepScanOptions = new AdvancedDeepScanOptions();
            advancedDeepScanOptions.SetState(IncludePdf, IncludeZip, PdfTimeout);
            advancedDeepScanOptions.ShowDialog();
            IncludeZip = advancedDeepScanOptions.GetZip();
            IncludePdf = advancedDeepScanOptions.GetPdf();
            if (IncludePdf)
            {
                PdfTimeout = advancedDeepScanOptions.GetPdfTimeout();
            }
        }

        /// <summary>
        /// Both radios are set explicitly, so the pair stays exclusive without depending on
        /// automatic radio grouping.
        /// </summary>
        private void cmQuickLabel_Click(object sender, EventArgs e)
        {
            if (!cmQuickRadio.Checked)
            {
                cmDeepRadio.Checked = false;
                cmQuickRadio.Checked = true;
            }
        }

        private void cmDeepLabel_Click(object sender, EventArgs e)
        {
            if (!cmDeepRadio.Checked)
            {
                cmDeepRadio.Checked = true;
                cmQuickRadio.Checked = false;
            }
        }

        /// <summary>
        /// Acts only when Quick becomes checked, so switching to Quick discards any deep
        /// selections.
        /// </summary>
        private void cmQuickRadio_CheckedChanged(object sender, EventArgs e)
        {
            if (cmQuickRadio.Checked)
            {
                SetAllToUnchecked();
            }
        }

        private void SetAllToUnchecked()
        {
            hipaaCheckbox.Checked = false;
            cardCheckbox.Checked = false;
            gdprCheckbox.Checked = false;
            piiCheckbox.Checked = false;
            IncludeZip = false;
            IncludePdf = false;
            EncryptionButton.Checked = false;
        }

        /// <summary>
        /// Every field is first reset to a local-only, non-deep baseline, and deep values then
        /// override it only when Deep is checked. runForHipaaDeep and runEncryptedScan are assigned
        /// only in Deep mode, so in Quick mode they keep whatever WizardData already held.
        /// </summary>
        public override void OnFinish()
        {
            WizardData.cdfChecked = true;
            WizardData.sdfChecked = false;
            WizardData.ndfChecked = false;
            WizardData.isActiveDirectory = false;
            WizardData.fileScannerPii = false;
            WizardData.runForPci = false;
            WizardData.runForHipaa = false;
            WizardData.runPciScanType = "";
            WizardData.runGdprScanType = "";
            WizardData.isDeepScan = cmDeepRadio.Checked;

            if (cmDeepRadio.Checked)
            {
                WizardData.fileScannerPii = piiCheckbox.Checked;
                WizardData.runForPci = cardCheckbox.Checked;
                WizardData.runForHipaaDeep = hipaaCheckbox.Checked;
                WizardData.runForHipaa = hipaaCheckbox.Checked;
                WizardData.runEncryptedScan = EncryptionButton.Checked;
                // Scan types are the string "deep" when selected and empty otherwise.
                WizardData.runGdprScanType = gdprCheckbox.Checked ? "deep" : "";
                WizardData.runPciScanType = cardCheckbox.Checked ? "deep" : "";
            }

            // sdfChecked becomes true for a deep scan or when WizardData.isCM_GRC is already set.
            // For example, Quick with isCM_GRC true yields cdfChecked and sdfChecked true, with
            // zip and PDF false.
            if (cmDeepRadio.Checked || WizardData.isCM_GRC)
            {
                WizardData.sdfChecked = true;
            }
            if (cmDeepRadio.Checked)
            {

                WizardData.fileScannerZip = IncludeZip;
                WizardData.fileScannerPdf = IncludePdf;
                WizardData.fileScannerPdfTimeout = PdfTimeout;
            }
            else
            {
                // The PDF timeout is not written in Quick mode.
                WizardData.fileScannerZip = false;
                WizardData.fileScannerPdf = false;
            }
        }
    }
}
