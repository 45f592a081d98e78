using System.Drawing;
using System.Windows.Forms;

namespace RemoteDataCollectorInstaller.Controls
{
    /// <summary>
    /// The "please wait" panel that GenericWizardControl lays over the screens.
    /// </summary>
    public class InitializingControl : UserControl
    {
        public InitializingControl()
        {
            BackColor = Color.White;
            Label label = new Label();
            label.Text = "Initializing, please wait...";
            label.Dock = DockStyle.Fill;
            label.TextAlign = ContentAlignment.MiddleCenter;
            Controls.Add(label);
        }
    }
}
