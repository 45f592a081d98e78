using System;
using System.Drawing;
using System.Windows.Forms;

namespace DataCollectorGuiV2.Controls
{
    /// <summary>A ListBox with a one-pixel border in BorderColor.</summary>
    public class MyListBox : ListBox
    {
        private Color borderColor = Color.Gray;

        public Color BorderColor
        {
            get { return borderColor; }
            set { borderColor = value; Invalidate(); }
        }

        protected override void WndProc(ref Message m)
        {
            base.WndProc(ref m);
            // WM_PAINT: the border goes over the control's own edge
            if (m.Msg == 0x000F)
            {
                using (Graphics g = Graphics.FromHwnd(Handle))
                using (Pen pen = new Pen(borderColor))
                    g.DrawRectangle(pen, 0, 0, Width - 1, Height - 1);
            }
        }
    }
}
