using System;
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

        // The screens lay these out as tall buttons beside their labels: the square sits at the top.
        protected override void OnPaint(PaintEventArgs e)
        {
            if (Appearance != Appearance.Button)
            {
                base.OnPaint(e);
                return;
            }
            e.Graphics.Clear(Parent != null ? Parent.BackColor : BackColor);
            int size = Math.Min(Width, Height) - 4;
            Rectangle box = new Rectangle(1, 3, size, size);
            if (Checked)
            {
                using (Brush brush = new SolidBrush(Color.FromArgb(150, 59, 3)))
                    e.Graphics.FillRectangle(brush, box);
            }
            e.Graphics.DrawRectangle(Enabled ? Pens.DimGray : Pens.Silver, box);
        }
    }
}
