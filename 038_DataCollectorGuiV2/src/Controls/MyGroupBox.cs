using System.Drawing;
using System.Windows.Forms;

namespace DataCollectorGuiV2.Controls
{
    /// <summary>A group box drawn as a thin frame in the text's colour, its caption on the line.</summary>
    public class MyGroupBox : GroupBox
    {
        protected override void OnPaint(PaintEventArgs e)
        {
            Size text = TextRenderer.MeasureText(Text, Font);
            int top = text.Height / 2;
            e.Graphics.Clear(BackColor);
            using (Pen pen = new Pen(ForeColor))
                e.Graphics.DrawRectangle(pen, 0, top, Width - 1, Height - top - 1);
            TextRenderer.DrawText(e.Graphics, Text, Font, new Point(6, 0), ForeColor, BackColor);
        }
    }
}
