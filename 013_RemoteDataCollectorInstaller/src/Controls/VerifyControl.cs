using System.Windows.Forms;
using RemoteDataCollectorInstaller.GenericWizard;

namespace RemoteDataCollectorInstaller.Controls
{
    /// <summary>
    /// Shows what will be set up, so the user can verify it before the next screen configures the
    /// computer.
    /// </summary>
    public class VerifyControl : WizardScreen
    {
        public TextBox summaryTextBox = new TextBox();

        public VerifyControl()
        {
            InitWizardScreen("Verify", "Verify the Settings", "Verify");
            ScreenLayout.AddLabel(this, "Verify these settings, then click Next to register and install the collector.", 10);
            summaryTextBox.Multiline = true;
            summaryTextBox.ReadOnly = true;
            summaryTextBox.Location = new System.Drawing.Point(10, 40);
            summaryTextBox.Size = new System.Drawing.Size(620, 250);
            Controls.Add(summaryTextBox);
        }

        public override bool OnShow()
        {
            wizardControl.EnableButton(screenName);
            wizardControl.SetWizardButtons(true, true, true);

            summaryTextBox.Lines = new string[] {
                "Portal user: " + SharedData.ndUser,
                "Connector: " + SharedData.selectedConnector,
                "Remote Data Collector service (NDRDC): " + SharedData.rdcPath,
                "Updater service (NDSU): " + SharedData.suPath,
                "Automatic updates: " + (SharedData.autoUpdate ? "on" : "off"),
                "Proxy: " + (SharedData.useProxy ? SharedData.proxyServer + ":" + SharedData.proxyPort : "none"),
                "",
                "The collector scans the network from this computer, so this computer needs remote access",
                "(WMI, ADMIN$) to the computers to be scanned." };
            return true;
        }
    }
}
