/*
 * Base for scan type sub-screens; LoadSettings and OnFinish do nothing unless overridden.
 */
namespace DataCollectorGuiV2.Screens.ScanTypeScreens
{
    public class ScanTypeSubScreen : System.Windows.Forms.UserControl
    {
        public virtual void OnFinish()
        {

        }

        public virtual void LoadSettings()
        {

        }
    }
}
