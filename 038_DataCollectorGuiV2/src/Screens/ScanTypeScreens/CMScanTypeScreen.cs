using System.Drawing;
using System.Windows.Forms;
using DataCollectorGuiV2.Controls;
using DataCollectorGuiV2.Wizard;

namespace DataCollectorGuiV2.Screens.ScanTypeScreens
{
    /// <summary>
    /// The Compliance Manager collector's scan type: a quick or a deep scan of this computer with
    /// its security data (runBrivoLorScanType), as the CM HIPAA screen does for HIPAA.
    /// </summary>
    public class CMScanTypeScreen : ScanTypeSubScreen
    {
        private ScanTypeScreen parent;
        private MyRadioButton cmQuickRadio = new MyRadioButton();
        private MyRadioButton cmDeepRadio = new MyRadioButton();
        private MyCheckBox cmPdfCheckbox = new MyCheckBox();

        public CMScanTypeScreen(ScanTypeScreen scanTypeScreen)
        {
            this.parent = scanTypeScreen;
            Font = new Font("Calibri", 12F);
            Label label = new Label();
            label.Text = "Select the type of Compliance Manager data collection to perform.";
            label.Location = new Point(10, 10);
            label.AutoSize = true;
            cmQuickRadio.Text = "Quick scan";
            cmQuickRadio.Location = new Point(20, 50);
            cmQuickRadio.AutoSize = true;
            cmQuickRadio.Checked = true;
            cmDeepRadio.Text = "Deep scan (all local drives)";
            cmDeepRadio.Location = new Point(20, 85);
            cmDeepRadio.AutoSize = true;
            cmDeepRadio.CheckedChanged += (s, e) => cmPdfCheckbox.Enabled = cmDeepRadio.Checked;
            cmPdfCheckbox.Text = "Include PDF files";
            cmPdfCheckbox.Location = new Point(40, 120);
            cmPdfCheckbox.AutoSize = true;
            cmPdfCheckbox.Enabled = false;
            Controls.AddRange(new Control[] { label, cmQuickRadio, cmDeepRadio, cmPdfCheckbox });
        }

        public override void LoadSettings()
        {
            cmDeepRadio.Checked = WizardData.runBrivoLorScanType == "deep";
            cmQuickRadio.Checked = !cmDeepRadio.Checked;
            cmPdfCheckbox.Checked = cmDeepRadio.Checked && WizardData.fileScannerPdf;
        }

        public override void OnFinish()
        {
            WizardData.sdfChecked = true;
            WizardData.cdfChecked = true;
            WizardData.ndfChecked = false;
            WizardData.runBrivoLorScanType = cmDeepRadio.Checked ? "deep" : "quick";
            if (cmDeepRadio.Checked) WizardData.fileScannerPdf = cmPdfCheckbox.Checked;
        }
    }
}
