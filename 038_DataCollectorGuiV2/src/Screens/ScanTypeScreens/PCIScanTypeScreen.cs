/*
 * Lets the user pick a PCI network or local collection and, for local, a quick or deep scan with
 * optional PDF scanning. LoadSettings copies WizardData into the controls and OnFinish writes the
 * choices back. Each radio's CheckedChanged runs SetControls, so the local options' enabling
 * tracks the selection, and clicking a text label checks its radio.
 */
using DataCollectorGuiV2.Wizard;
using System;
using System.Windows.Forms;

namespace DataCollectorGuiV2.Screens.ScanTypeScreens
{
    public partial class PCIScanTypeScreen : ScanTypeSubScreen
    {
        private ScanTypeScreen parent;

        public PCIScanTypeScreen(ScanTypeScreen scanTypeScreen)
        {
            InitializeComponent();

            parent = scanTypeScreen;

            SetControls();
        }

        private void SetControls()
        {
            // The PDF controls sit inside this panel, so disabling it greys them out too; they
            // only need adjusting when local is chosen.
            pciLocalPanel.Enabled = pciLocalRadio.Checked;

            if (pciLocalRadio.Checked)
            {
                pciPdfCheckbox.Enabled = pciDeepRadio.Checked;
                pciPdfLabel.Enabled = pciDeepRadio.Checked;
            }
        }

        public override void LoadSettings()
        {
            pciNetworkRadio.Checked = WizardData.ndfChecked;
            pciLocalRadio.Checked = WizardData.cdfChecked;
            pciDeepRadio.Checked = WizardData.runPciScanType == "deep";

            if(pciDeepRadio.Checked)
            {
                // Setting Checked to true raises pdfCheck_Changed, so loading a saved true value
                // shows the warning, and Cancel clears it.
                pciPdfCheckbox.Checked = WizardData.fileScannerPdf;
            }
            else
            {
                pciPdfCheckbox.Checked = false;
            }
        }

        public override void OnFinish()
        {
            // Flags are reset first so a network choice leaves no stale local options. Example:
            // local, deep and PDF checked give cdfChecked, sdfChecked and fileScannerPdf true and
            // runPciScanType "deep"; network gives "net" and false for those.
            WizardData.ndfChecked = pciNetworkRadio.Checked;
            WizardData.cdfChecked = pciLocalRadio.Checked;
            WizardData.sdfChecked = false;
            WizardData.sdfNetChecked = false;
            WizardData.fileScannerPdf = false;
            WizardData.runPciScanType = "net";

            if(pciLocalRadio.Checked)
            {
                WizardData.sdfChecked = true;

                if(pciDeepRadio.Checked)
                {
                    WizardData.runPciScanType = "deep";
                }
                else
                {
                    WizardData.runPciScanType = "quick";
                }

                if(pciPdfCheckbox.Checked)
                {
                    WizardData.fileScannerPdf = true;
                }
            }
        }

        private void controlValueChanged(object sender, EventArgs e)
        {
            SetControls();
        }

        private void pciNetworkLabel_Click(object sender, EventArgs e)
        {
            pciNetworkRadio.Checked = true;
        }

        private void pciLocalLabel_Click(object sender, EventArgs e)
        {
            pciLocalRadio.Checked = true;
        }

        private void pciQuickLabel_Click(object sender, EventArgs e)
        {
            pciQuickRadio.Checked = true;
        }

        private void pciDeepLabel_Click(object sender, EventArgs e)
        {
            pciDeepRadio.Checked = true;
        }

        private void pdfCheck_Changed(object sender, EventArgs e)
        {
            if (pciPdfCheckbox.Checked)
            {
                // Unchecking on Cancel raises this handler again with Checked false, which does
                // nothing, so the dialog does not reappear.
                if (MessageBox.Show("Scanning .PDF files may substantially increase the amount of time necessary to perform this data collection.", "Warning", MessageBoxButtons.OKCancel) == DialogResult.Cancel)
                {
                    pciPdfCheckbox.Checked = false;
                }
            }
        }
    }
}
