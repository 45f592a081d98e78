using System;
using System.Drawing;
using System.Windows.Forms;

namespace DataCollectorGuiV2.Controls.TopBarButtons
{
    /// <summary>The window's own title-bar buttons (the forms have no system border): a glyph drawn on a flat button.</summary>
    public abstract class TopBarButton : Button
    {
        protected TopBarButton()
        {
            FlatStyle = FlatStyle.Flat;
            FlatAppearance.BorderSize = 0;
            BackColor = Color.Transparent;
            Size = new Size(24, 24);
        }

        protected abstract void DrawGlyph(Graphics g, Pen pen, Rectangle r);

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            using (Pen pen = new Pen(ForeColor, 2))
                DrawGlyph(e.Graphics, pen, new Rectangle(6, 6, Width - 13, Height - 13));
        }
    }

    public class CloseButton : TopBarButton
    {
        protected override void DrawGlyph(Graphics g, Pen pen, Rectangle r)
        {
            g.DrawLine(pen, r.Left, r.Top, r.Right, r.Bottom);
            g.DrawLine(pen, r.Left, r.Bottom, r.Right, r.Top);
        }
    }

    public class MinimizeButton : TopBarButton
    {
        protected override void DrawGlyph(Graphics g, Pen pen, Rectangle r)
        {
            g.DrawLine(pen, r.Left, r.Bottom, r.Right, r.Bottom);
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            Form f = FindForm();
            if (f != null) f.WindowState = FormWindowState.Minimized;
        }
    }

    public class MaximizeButton : TopBarButton
    {
        protected override void DrawGlyph(Graphics g, Pen pen, Rectangle r)
        {
            g.DrawRectangle(pen, r);
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            Form f = FindForm();
            if (f != null) f.WindowState = f.WindowState == FormWindowState.Maximized ? FormWindowState.Normal : FormWindowState.Maximized;
        }
    }
}
