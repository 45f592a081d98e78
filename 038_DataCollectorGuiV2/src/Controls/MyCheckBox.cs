using System.Drawing;
using System.Windows.Forms;

namespace DataCollectorGuiV2.Controls
{
    /// <summary>The wizard's check box: flat, a filled square when checked.</summary>
    public class MyCheckBox : CheckBox
    {
        public MyCheckBox()
        {
            FlatStyle = FlatStyle.Flat;
            FlatAppearance.CheckedBackColor = Color.FromArgb(150, 59, 3);
        }
    }
}
