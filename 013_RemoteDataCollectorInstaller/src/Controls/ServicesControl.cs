using System.IO;
using System.Windows.Forms;
using RemoteDataCollectorInstaller.GenericWizard;

namespace RemoteDataCollectorInstaller.Controls
{
    /// <summary>
    /// Where the two services' programs are: folder\bin\RemoteDataCollector.exe (with main.cfg,
    /// proxy.settings and auto-update.txt beside it) and folder\updater\NetworkDetectiveServiceUpdater.exe,
    /// which reads ..\bin\main.cfg. Also whether the collector updates itself.
    /// </summary>
    public class ServicesControl : WizardScreen
    {
        public TextBox folderTextBox;
        public CheckBox autoUpdateCheckBox = new CheckBox();

        public ServicesControl()
        {
            InitWizardScreen("Services");
            ScreenLayout.AddLabel(this, "The Remote Data Collector service (NDRDC) and its updater service (NDSU) are installed from this folder:", 10);
            folderTextBox = ScreenLayout.AddField(this, "Install folder:", 40);
            folderTextBox.Width = 450;
            folderTextBox.Text = Application.StartupPath;

            autoUpdateCheckBox.Text = "Keep the collector up to date automatically";
            autoUpdateCheckBox.Location = new System.Drawing.Point(170, 75);
            autoUpdateCheckBox.Width = 400;
            autoUpdateCheckBox.Checked = true;
            Controls.Add(autoUpdateCheckBox);
        }

        public override bool OnShow()
        {
            wizardControl.EnableButton(screenName);
            wizardControl.SetWizardButtons(true, true, true);
            return true;
        }

        public override bool OnNext()
        {
            string bin = Path.Combine(folderTextBox.Text.Trim(), "bin");
            SharedData.rdcPath = Path.Combine(bin, "RemoteDataCollector.exe");
            SharedData.suPath = Path.Combine(folderTextBox.Text.Trim(), "updater", "NetworkDetectiveServiceUpdater.exe");
            SharedData.cfgPath = Path.Combine(bin, "main.cfg");
            SharedData.proxyPath = Path.Combine(bin, "proxy.settings");
            SharedData.autoUpdatePath = Path.Combine(bin, "auto-update.txt");
            SharedData.autoUpdate = autoUpdateCheckBox.Checked;
            return true;
        }
    }
}
