using System.Windows.Forms;

namespace DataCollectorGuiV2.Controls
{
    /// <summary>A double-buffered panel (the steps list).</summary>
    public class MyPanel : Panel
    {
        public MyPanel()
        {
            DoubleBuffered = true;
        }
    }
}
