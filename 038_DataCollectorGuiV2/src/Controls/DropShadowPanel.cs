using System.Drawing;
using System.Windows.Forms;

namespace DataCollectorGuiV2.Controls
{
    /// <summary>A panel that draws a soft shadow around the controls it holds.</summary>
    public class DropShadowPanel : Panel
    {
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            foreach (Control c in Controls)
            {
                for (int i = 1; i <= 6; i++)
                {
                    using (Pen pen = new Pen(Color.FromArgb(40 - i * 6, Color.Black)))
                        e.Graphics.DrawRectangle(pen, c.Left - i, c.Top - i + 2, c.Width + 2 * i - 1, c.Height + 2 * i - 1);
                }
            }
        }
    }
}
