using System.Drawing;
using System.Windows.Forms;

namespace DataCollectorGuiV2.Wizard
{
    /// <summary>
    /// One step of the wizard. OnShow runs when the screen comes up, OnNext when Next is pressed
    /// (false keeps the screen), OnFinish when it is left forward (false keeps it too, e.g. on a
    /// validation error), LoadSettings after settings were loaded into WizardData.
    /// </summary>
    public class WizardScreen : UserControl
    {
        public string screenTitle = "";
        public Image image = null;
        public WizardEngine wizardEngine = null;

        public virtual bool OnShow()
        {
            return true;
        }

        public virtual bool OnNext()
        {
            return true;
        }

        public virtual bool OnFinish()
        {
            return true;
        }

        public virtual void LoadSettings()
        {
        }
    }
}
