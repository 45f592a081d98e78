// Stand-in for MindFusion.Drawing brushes (MindFusion.Common, not served), written from 023's calls: each brush
// keeps the colours it is given (a Color or a "#AARRGGBB" string) and hands out a System.Drawing brush to paint with.
using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;

namespace MindFusion.Drawing
{
    public abstract class Brush
    {
        public abstract System.Drawing.Brush CreateGdiBrush(RectangleF bounds);

        // "#AARRGGBB" or "#RRGGBB"; a name such as "Red" is taken too.
        internal static Color ParseColor(string text)
        {
            text = (text ?? "").Trim();
            if (!text.StartsWith("#"))
                return Color.FromName(text);
            uint v = uint.Parse(text.Substring(1), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
            return text.Length <= 7 ? Color.FromArgb((int)(0xFF000000 | v)) : Color.FromArgb((int)v);
        }
    }

    public class SolidBrush : Brush
    {
        readonly Color color;

        public SolidBrush(Color color) { this.color = color; }

        public SolidBrush(string color) : this(ParseColor(color)) { }

        public override System.Drawing.Brush CreateGdiBrush(RectangleF bounds) => new System.Drawing.SolidBrush(color);
    }

    /// <summary>Built from "angle;#color1;#color2;..." (the rest of the fields are not read).</summary>
    public class LinearGradientBrush : Brush
    {
        readonly float angle;
        readonly Color color1, color2;

        public LinearGradientBrush(string text)
        {
            string[] parts = text.Split(';');
            angle = float.Parse(parts[0], CultureInfo.InvariantCulture);
            color1 = ParseColor(parts[1]);
            color2 = ParseColor(parts[2]);
        }

        public override System.Drawing.Brush CreateGdiBrush(RectangleF bounds)
        {
            if (bounds.Width <= 0 || bounds.Height <= 0)
                bounds = new RectangleF(bounds.X, bounds.Y, Math.Max(1, bounds.Width), Math.Max(1, bounds.Height));
            return new System.Drawing.Drawing2D.LinearGradientBrush(bounds, color1, color2, angle);
        }
    }

    /// <summary>Centre colour fading to the edge colour over Path (or over the ellipse of the bounds).</summary>
    public class PathGradientBrush : Brush
    {
        readonly Color center, edge;

        public PathGradientBrush(Color center, Color edge) { this.center = center; this.edge = edge; }

        public GraphicsPath Path { get; set; }

        public override System.Drawing.Brush CreateGdiBrush(RectangleF bounds)
        {
            GraphicsPath path = Path;
            if (path == null)
            {
                path = new GraphicsPath();
                path.AddEllipse(bounds);
            }
            return new System.Drawing.Drawing2D.PathGradientBrush(path) { CenterColor = center, SurroundColors = new[] { edge } };
        }
    }

    public class BrushCollection : Collection<Brush>
    {
    }
}
