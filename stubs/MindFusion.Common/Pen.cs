// Stand-in for MindFusion.Drawing.Pen (MindFusion.Common, not served), written from 023's calls: a colour or brush
// with a width and dash settings, turned into a System.Drawing pen by CreateGdiPen.
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;

namespace MindFusion.Drawing
{
    public class Pen
    {
        readonly Brush brush;
        readonly Color color;

        public Pen(Color color) : this(color, 0) { }

        public Pen(Color color, float width) { this.color = color; Width = width; }

        public Pen(Brush brush, float width) { this.brush = brush; Width = width; }

        /// <summary>The "width/#AARRGGBB/..." form: the first field is the width, the second the colour.</summary>
        public Pen(string text)
        {
            string[] parts = text.Split('/');
            float width;
            if (float.TryParse(parts[0], NumberStyles.Float, CultureInfo.InvariantCulture, out width))
                Width = width;
            if (parts.Length > 1 && parts[1].StartsWith("#"))
                color = Brush.ParseColor(parts[1]);
        }

        public float Width { get; set; }

        public float DashOffset { get; set; }

        public DashStyle DashStyle { get; set; }

        /// <summary>A width of 0 gives the one-pixel line.</summary>
        public System.Drawing.Pen CreateGdiPen()
        {
            System.Drawing.Pen pen;
            if (brush != null)
                using (System.Drawing.Brush b = brush.CreateGdiBrush(new RectangleF(0, 0, 1, 1)))
                    pen = new System.Drawing.Pen(b, Width);
            else
                pen = new System.Drawing.Pen(color, Width);
            pen.DashStyle = DashStyle;
            pen.DashOffset = DashOffset;
            return pen;
        }
    }

    public enum ImageAlign
    {
        Center = 1,
        TopCenter,
        TopLeft,
        South
    }
}
