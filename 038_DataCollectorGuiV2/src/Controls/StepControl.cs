using System.Drawing;
using System.Windows.Forms;

namespace DataCollectorGuiV2.Controls
{
    /// <summary>One entry of the wizard's steps list; the current step is shown highlighted.</summary>
    public class StepControl : Label
    {
        private bool selected = false;

        public StepControl(string name)
        {
            Text = name;
            Font = new Font("Calibri", 12F);
            TextAlign = ContentAlignment.MiddleLeft;
            Padding = new Padding(16, 0, 0, 0);
            BackColor = Color.Transparent;
        }

        public bool Selected
        {
            get { return selected; }
            set
            {
                selected = value;
                Font = new Font(Font, value ? FontStyle.Bold : FontStyle.Regular);
                BackColor = value ? Color.White : Color.Transparent;
            }
        }
    }
}
