using System.Windows.Forms;
using DataCollectorGuiV2.Forms;
using DataCollectorGuiV2.Wizard;

namespace DataCollectorGuiV2.Screens
{
    /// <summary>The scan options: the advanced options of the chosen collectors, shown inside the wizard.</summary>
    public class ScanOptionsScreen : WizardScreen
    {
        AdvancedForm advancedForm = new AdvancedForm();

        public ScanOptionsScreen()
        {
            screenTitle = "Scan Options";
            advancedForm.TopLevel = false;
            advancedForm.FormBorderStyle = FormBorderStyle.None;
            advancedForm.Dock = DockStyle.Fill;
            Controls.Add(advancedForm);
            advancedForm.Visible = true;
        }

        public override bool OnShow()
        {
            advancedForm.ShowPages();
            return base.OnShow();
        }

        public override void LoadSettings()
        {
            advancedForm.LoadSettings();
            base.LoadSettings();
        }

        public override bool OnFinish()
        {
            advancedForm.SaveSettings();
            return base.OnFinish();
        }
    }
}
