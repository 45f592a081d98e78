using System.Windows.Forms;

namespace DataCollectorGuiV2.Controls
{
    /// <summary>The wizard's radio button (flat).</summary>
    public class MyRadioButton : RadioButton
    {
        public MyRadioButton()
        {
            FlatStyle = FlatStyle.Flat;
        }
    }
}
