// Stand-in for MindFusion's axes charts (not served), written from 023's calls: the X/Y axis settings, grid and
// the value scale that BarChart and LineChart share, painted with System.Drawing.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using MPen = MindFusion.Drawing.Pen;

namespace MindFusion.Charting
{
    public abstract class AxesChart : Chart
    {
        public AxisSettings XAxisSettings { get; } = new AxisSettings();
        public AxisSettings YAxisSettings { get; } = new AxisSettings();
        public float Depth3D { get; set; }
        public GridType GridType { get; set; }
        public bool Horizontal { get; set; }
        public LabelCollection YLabels { get; set; } = new LabelCollection();
        public LabelCollection XLabels { get; set; } = new LabelCollection();
        public MPen AxisPen { get; set; }
        public MPen GridPen { get; set; }

        /// <summary>The scale of an axis: MinValue/MaxValue where the code set them, else from the data (0 included).</summary>
        internal static void Scale(AxisSettings s, IEnumerable<double> data, out double min, out double max)
        {
            double[] values = data.Where(v => !double.IsNaN(v)).ToArray();
            double lo = values.Length > 0 ? Math.Min(0, values.Min()) : 0, hi = values.Length > 0 ? Math.Max(0, values.Max()) : 1;
            if (!s.HasMax && hi > 0) hi = Math.Ceiling(hi / NiceStep(hi - lo)) * NiceStep(hi - lo);
            min = s.HasMin ? s.MinValue : lo;
            max = s.HasMax ? s.MaxValue : hi;
            if (max <= min) max = min + 1;
        }

        internal static IEnumerable<double> Ticks(AxisSettings s, double min, double max)
        {
            double step = s.AxisDelta > 0 ? s.AxisDelta : NiceStep(max - min);
            if ((max - min) / step > 200) step = NiceStep(max - min);
            for (double v = min; v <= max + step * 1e-6; v += step)
                yield return v;
        }

        internal static bool Shows(AxisSettings s) => s.LabelType != AxisLabelType.None;

        /// <summary>The space a label takes across its axis once turned by <paramref name="angle"/> degrees.</summary>
        internal static SizeF Turned(SizeF size, float angle)
        {
            double a = angle * Math.PI / 180;
            return new SizeF((float)(Math.Abs(size.Width * Math.Cos(a)) + Math.Abs(size.Height * Math.Sin(a))),
                (float)(Math.Abs(size.Width * Math.Sin(a)) + Math.Abs(size.Height * Math.Cos(a))));
        }

        /// <summary>Draws a label turned by <paramref name="angle"/>; below=true hangs it under the anchor, else left of it.</summary>
        internal static void Label(Graphics g, string text, Font font, System.Drawing.Brush brush, PointF anchor, float angle, bool below)
        {
            if (string.IsNullOrEmpty(text)) return;
            var state = g.Save();
            g.TranslateTransform(anchor.X, anchor.Y);
            using (var format = new StringFormat())
            {
                if (angle != 0)
                {
                    g.RotateTransform(below ? -Math.Abs(angle) : -angle);
                    format.Alignment = StringAlignment.Far;
                    format.LineAlignment = StringAlignment.Center;
                }
                else
                {
                    format.Alignment = below ? StringAlignment.Center : StringAlignment.Far;
                    format.LineAlignment = below ? StringAlignment.Near : StringAlignment.Center;
                }
                g.DrawString(text, font, brush, 0, 0, format);
            }
            g.Restore(state);
        }

        /// <summary>Ticks, labels and grid lines of a value axis; alongX puts the values along the bottom.</summary>
        internal void PaintValueAxis(Graphics g, RectangleF plot, AxisSettings s, double min, double max, bool alongX)
        {
            Font font = DefaultFont(s.LabelFont, LabelFont);
            GridType grid = GridType;
            bool gridHere = grid == GridType.Both || (alongX ? grid == GridType.Vertical : grid == GridType.Horizontal);
            if (Horizontal && grid != GridType.Both && grid != 0) gridHere = alongX;
            using (System.Drawing.Pen gridPen = Gdi(GridPen, Color.LightGray))
            using (System.Drawing.Pen axisPen = Gdi(AxisPen, Color.Black))
            using (System.Drawing.Brush text = Gdi(s.LabelBrush, Color.Black))
                foreach (double v in Ticks(s, min, max))
                {
                    float p = alongX ? plot.Left + (float)((v - min) / (max - min)) * plot.Width
                                     : plot.Bottom - (float)((v - min) / (max - min)) * plot.Height;
                    if (gridHere)
                    {
                        if (alongX) g.DrawLine(gridPen, p, plot.Top, p, plot.Bottom);
                        else g.DrawLine(gridPen, plot.Left, p, plot.Right, p);
                    }
                    float tick = s.DivMarkerLength;
                    if (alongX) g.DrawLine(axisPen, p, plot.Bottom, p, plot.Bottom + tick);
                    else g.DrawLine(axisPen, plot.Left - tick, p, plot.Left, p);
                    if (Shows(s) && (v != 0 || s.DrawZero || min != 0))
                        Label(g, s.Text(v), font, text, alongX ? new PointF(p, plot.Bottom + tick + 2 + s.LabelOffset)
                            : new PointF(plot.Left - tick - 2 - s.LabelOffset, p), s.RotationAngle, alongX);
                }
        }

        internal SizeF ValueLabelSize(Graphics g, AxisSettings s, double min, double max)
        {
            if (!Shows(s)) return SizeF.Empty;
            Font font = DefaultFont(s.LabelFont, LabelFont);
            SizeF size = SizeF.Empty;
            foreach (double v in Ticks(s, min, max))
            {
                SizeF one = Turned(g.MeasureString(s.Text(v), font), s.RotationAngle);
                size = new SizeF(Math.Max(size.Width, one.Width), Math.Max(size.Height, one.Height));
            }
            return size;
        }

        /// <summary>Axis lines along the left and bottom of the plot.</summary>
        internal void PaintAxisLines(Graphics g, RectangleF plot)
        {
            using (System.Drawing.Pen pen = Gdi(AxisPen, Color.Black))
            {
                g.DrawLine(pen, plot.Left, plot.Top, plot.Left, plot.Bottom);
                g.DrawLine(pen, plot.Left, plot.Bottom, plot.Right, plot.Bottom);
            }
        }

        /// <summary>The axis titles (TitleLabel) under the bottom axis and left of the left axis.</summary>
        internal void PaintAxisTitles(Graphics g, RectangleF area, AxisSettings bottom, AxisSettings left)
        {
            if (!string.IsNullOrEmpty(bottom.TitleLabel))
                using (System.Drawing.Brush b = Gdi(bottom.TitleLabelBrush, Color.Black))
                using (var format = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Far })
                    g.DrawString(bottom.TitleLabel, DefaultFont(bottom.TitleLabelFont, LabelFont), b, area, format);
            if (!string.IsNullOrEmpty(left.TitleLabel))
                using (System.Drawing.Brush b = Gdi(left.TitleLabelBrush, Color.Black))
                using (var format = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Near })
                {
                    var state = g.Save();
                    g.TranslateTransform(area.Left, area.Top + area.Height / 2);
                    g.RotateTransform(-90);
                    g.DrawString(left.TitleLabel, DefaultFont(left.TitleLabelFont, LabelFont), b, 0, 0, format);
                    g.Restore(state);
                }
        }

        internal static float TitleRoom(Graphics g, AxisSettings s, Font fallback) =>
            string.IsNullOrEmpty(s.TitleLabel) ? 0 : DefaultFont(s.TitleLabelFont, fallback).GetHeight(g) + 4;
    }
}
