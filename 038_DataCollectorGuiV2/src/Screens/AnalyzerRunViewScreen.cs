using System.Drawing;
using System.Windows.Forms;
using DataCollectorGuiV2.Wizard;

namespace DataCollectorGuiV2.Screens
{
    /// <summary>
    /// The pre-scan analyzer's first screen: what the analyzer checks. It scans the network, so
    /// the network screens follow; Start on the last screen opens the analyzer.
    /// </summary>
    public class AnalyzerRunViewScreen : WizardScreen
    {
        public AnalyzerRunViewScreen()
        {
            screenTitle = "Pre-scan Analyzer";
            Font = new Font("Calibri", 12F);
            Label label = new Label();
            label.Text = "The pre-scan analyzer checks, before a data collection, what the collector will reach: "
                + "Active Directory, the internet connection, and for each computer of the network DNS, ping, "
                + "WMI and the remote registry, SQL Servers and push deployment.";
            label.Location = new Point(10, 10);
            label.Size = new Size(600, 120);
            Controls.Add(label);
        }

        public override bool OnShow()
        {
            WizardData.mainForm.ShowLoadPanel(true);
            wizardEngine.SetForScanTypeScreen();
            wizardEngine.SetBackButton(false, true);
            wizardEngine.SetNextButton(true, true);
            wizardEngine.SetNextButtonText("Next");
            return base.OnShow();
        }

        public override bool OnFinish()
        {
            WizardData.ndfChecked = true;
            wizardEngine.LoadScreens(false);
            WizardData.mainForm.ShowLoadPanel(false);
            wizardEngine.SetBackButton(true, true);
            wizardEngine.SetStepsForSelectedScanTypes();
            return base.OnFinish();
        }
    }
}
