using System.Drawing;
using System.Drawing.Drawing2D;

namespace DataCollectorGuiV2.Properties
{
    /// <summary>
    /// The images the forms and screens name. The tree holds none of the originals, so each is
    /// drawn here in its plainest form: a wave for the window background, a pennant, a busy
    /// indicator, a check mark and a delete cross.
    /// </summary>
    internal static class Resources
    {
        internal static Bitmap bottom_wave
        {
            get
            {
                Bitmap bmp = new Bitmap(1024, 600);
                using (Graphics g = Graphics.FromImage(bmp))
                using (GraphicsPath wave = new GraphicsPath())
                using (Brush brush = new SolidBrush(Color.FromArgb(40, 150, 59, 3)))
                {
                    g.Clear(Color.FromArgb(245, 245, 245));
                    wave.AddBezier(0, 520, 300, 440, 700, 620, 1024, 500);
                    wave.AddLine(1024, 500, 1024, 600);
                    wave.AddLine(1024, 600, 0, 600);
                    wave.CloseFigure();
                    g.FillPath(brush, wave);
                }
                return bmp;
            }
        }

        internal static Bitmap flag_pennant
        {
            get
            {
                Bitmap bmp = new Bitmap(48, 48);
                using (Graphics g = Graphics.FromImage(bmp))
                {
                    g.FillRectangle(Brushes.DimGray, 8, 4, 3, 40);
                    g.FillPolygon(new SolidBrush(Color.FromArgb(150, 59, 3)), new Point[] { new Point(11, 4), new Point(42, 14), new Point(11, 24) });
                }
                return bmp;
            }
        }

        internal static Bitmap ajax_loader
        {
            get
            {
                Bitmap bmp = new Bitmap(32, 32);
                using (Graphics g = Graphics.FromImage(bmp))
                using (Pen pen = new Pen(Color.FromArgb(150, 59, 3), 4))
                    g.DrawArc(pen, 4, 4, 24, 24, 0, 270);
                return bmp;
            }
        }

        /// <summary>The SQL Server tab's busy indicator: the same spinner.</summary>
        internal static Bitmap running
        {
            get { return ajax_loader; }
        }

        internal static Bitmap icons8_checkmark_50
        {
            get
            {
                Bitmap bmp = new Bitmap(50, 50);
                using (Graphics g = Graphics.FromImage(bmp))
                using (Pen pen = new Pen(Color.FromArgb(0, 128, 0), 5))
                    g.DrawLines(pen, new Point[] { new Point(10, 26), new Point(20, 36), new Point(40, 12) });
                return bmp;
            }
        }

        internal static Bitmap icons8_delete_50
        {
            get
            {
                Bitmap bmp = new Bitmap(50, 50);
                using (Graphics g = Graphics.FromImage(bmp))
                using (Pen pen = new Pen(Color.FromArgb(150, 59, 3), 5))
                {
                    g.DrawLine(pen, 12, 12, 38, 38);
                    g.DrawLine(pen, 12, 38, 38, 12);
                }
                return bmp;
            }
        }
    }
}
