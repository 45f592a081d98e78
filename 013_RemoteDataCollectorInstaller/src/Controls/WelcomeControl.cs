using RemoteDataCollectorInstaller.GenericWizard;

namespace RemoteDataCollectorInstaller.Controls
{
    public class WelcomeControl : WizardScreen
    {
        public WelcomeControl()
        {
            InitWizardScreen("Welcome", "Welcome to the Remote Data Collector Setup", "Welcome");
            ScreenLayout.AddLabel(this, "This wizard installs the Network Detective Remote Data Collector on this computer.", 10);
            ScreenLayout.AddLabel(this, "You will need the user name and password of your portal account. The collector " +
                "runs as a Windows service (NDRDC) beside its updater service, and scans the network from this computer.", 40, 60);
            ScreenLayout.AddLabel(this, "Click Next to continue.", 110);
        }

        public override bool OnShow()
        {
            wizardControl.EnableButton(screenName);
            wizardControl.SetWizardButtons(false, true, true);
            return true;
        }
    }
}
