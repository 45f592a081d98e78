using System.Drawing;
using System.Windows.Forms;

namespace DataCollectorGuiV2.Controls
{
    /// <summary>A text box that shows a grey hint (WaterMarkText) while it is empty and not focused.</summary>
    public class WaterMarkTextBox : TextBox
    {
        private string waterMarkText = "";
        private Color waterMarkColor = Color.Gray;

        public string WaterMarkText
        {
            get { return waterMarkText; }
            set { waterMarkText = value; Invalidate(); }
        }

        public Color WaterMarkColor
        {
            get { return waterMarkColor; }
            set { waterMarkColor = value; Invalidate(); }
        }

        protected override void WndProc(ref Message m)
        {
            base.WndProc(ref m);
            // WM_PAINT
            if (m.Msg == 0x000F && Text.Length == 0 && !Focused && waterMarkText != "")
            {
                using (Graphics g = CreateGraphics())
                    TextRenderer.DrawText(g, waterMarkText, Font, new Point(1, 1), waterMarkColor);
            }
        }
    }
}
