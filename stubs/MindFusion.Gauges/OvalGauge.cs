// Stand-in for MindFusion.Gauges.WinForms.OvalGauge (not served), written from 023's calls: a WinForms control
// (023 subclasses it) that paints its background, scales (ticks, labels, ranges), pointers and foreground with
// System.Drawing, raising PrepaintBackground/PrepaintPointer/PrepaintForeground first so a handler may paint
// an element itself and cancel the default painting.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

namespace MindFusion.Gauges.WinForms
{
    public class OvalGauge : Control
    {
        const float StartAngle = 135, SweepAngle = 270;

        sealed class Face : VisualElement { }

        public bool CacheVisuals { get; set; }

        public List<OvalScale> Scales { get; } = new List<OvalScale>();

        public event EventHandler<PrepaintEventArgs> PrepaintBackground;
        public event EventHandler<PrepaintEventArgs> PrepaintForeground;
        public event EventHandler<PrepaintEventArgs> PrepaintPointer;

        /// <summary>The scale or pointer of that Name, or null.</summary>
        public object GetElementByName(string name)
        {
            foreach (OvalScale scale in Scales)
            {
                if (scale.Name == name) return scale;
                Pointer pointer = scale.Pointers.FirstOrDefault(p => p.Name == name);
                if (pointer != null) return pointer;
            }
            return null;
        }

        /// <summary>Paints the gauge at its size into <paramref name="target"/> of the bitmap.</summary>
        public new void DrawToBitmap(Bitmap bitmap, Rectangle target)
        {
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                g.SetClip(target);
                g.TranslateTransform(target.X, target.Y);
                PaintGauge(g, new SizeF(target.Width, target.Height));
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            PaintGauge(e.Graphics, ClientSize);
        }

        void PaintGauge(Graphics g, SizeF size)
        {
            g.SmoothingMode = SmoothingMode.AntiAlias;
            using (var back = new SolidBrush(BackColor))
                g.FillRectangle(back, new RectangleF(PointF.Empty, size));
            var face = new Face { RenderSize = size };
            if (!Raise(PrepaintBackground, g, face))
            {
                g.FillEllipse(Brushes.Gainsboro, new RectangleF(PointF.Empty, size));
                g.DrawEllipse(Pens.DimGray, new RectangleF(PointF.Empty, size));
            }
            foreach (OvalScale scale in Scales)
                PaintScale(g, scale, size);
            Raise(PrepaintForeground, g, face);
        }

        bool Raise(EventHandler<PrepaintEventArgs> handler, Graphics g, VisualElement element)
        {
            if (handler == null) return false;
            var args = new PrepaintEventArgs(g, element);
            handler(this, args);
            return args.CancelDefaultPainting;
        }

        void PaintScale(Graphics g, OvalScale scale, SizeF size)
        {
            scale.RenderSize = size;
            var c = new PointF(size.Width / 2, size.Height / 2);
            float rx = size.Width / 2 * 0.9f, ry = size.Height / 2 * 0.9f, radius = Math.Min(rx, ry);
            float min = scale.MinValue, max = scale.MaxValue > scale.MinValue ? scale.MaxValue : scale.MinValue + 1;
            Func<float, float> angle = v => StartAngle + SweepAngle * (Math.Max(min, Math.Min(max, v)) - min) / (max - min);
            Func<float, float, PointF> at = (a, inset) => new PointF(
                c.X + (rx - inset) * (float)Math.Cos(a * Math.PI / 180), c.Y + (ry - inset) * (float)Math.Sin(a * Math.PI / 180));
            Func<Length, float, float> px = (l, fallback) => l == null ? fallback : l.Value * radius / 100;

            var ring = new RectangleF(c.X - rx, c.Y - ry, 2 * rx, 2 * ry);
            if (scale.Fill != null)
                using (System.Drawing.Brush b = scale.Fill.CreateGdiBrush(ring))
                    g.FillPie(b, ring.X, ring.Y, ring.Width, ring.Height, StartAngle, SweepAngle);
            if (scale.Stroke != null)
                using (System.Drawing.Pen p = scale.Stroke.CreateGdiPen())
                    g.DrawArc(p, ring, StartAngle, SweepAngle);

            foreach (Range range in scale.Ranges)
            {
                float w0 = px(range.StartWidth, 0), w1 = px(range.EndWidth, 0), a0 = angle(range.MinValue), a1 = angle(range.MaxValue);
                bool outer = range.Alignment == Alignment.OuterCenter;
                var outside = new List<PointF>();
                var inside = new List<PointF>();
                for (int i = 0; i <= 32; i++)
                {
                    float t = i / 32f, a = a0 + (a1 - a0) * t, w = w0 + (w1 - w0) * t;
                    outside.Add(at(a, outer ? -w / 2 : 0));
                    inside.Add(at(a, outer ? w / 2 : w));
                }
                inside.Reverse();
                if (range.Fill != null)
                    using (System.Drawing.Brush b = range.Fill.CreateGdiBrush(ring))
                        g.FillPolygon(b, outside.Concat(inside).ToArray());
            }

            MajorTickSettings major = scale.MajorTickSettings ?? new MajorTickSettings();
            MiddleTickSettings middle = scale.MiddleTickSettings ?? new MiddleTickSettings();
            float step = major.Step > 0 ? major.Step : (max - min) / 10;
            int steps = (int)Math.Round((max - min) / step);
            Font font = new Font(major.FontFamily ?? FontFamily.GenericSansSerif.Name, major.FontSize?.Value ?? 8);
            using (var format = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
            using (var labelBrush = new SolidBrush(major.LabelForeground))
                for (int k = 0; k <= steps; k++)
                {
                    float v = min + k * step;
                    float tickHeight = Math.Max(6, px(major.TickHeight, radius * 0.08f));
                    PaintTick(g, at, angle(v), tickHeight, Math.Max(2, tickHeight / 3), FillAt(major.Fill, major.CustomIntervals, v), major.Stroke);
                    float labelInset = tickHeight + px(major.LabelOffset, 4) + font.GetHeight(g) / 2 + 4;
                    if (major.LabelAlignment == Alignment.OuterCenter) labelInset = -labelInset;
                    g.DrawString(v.ToString("0.##", CultureInfo.CurrentCulture), font, labelBrush, at(angle(v), labelInset), format);
                    if (k == steps) break;
                    for (int m = 1; m <= middle.Count; m++)
                    {
                        float mv = v + step * m / (middle.Count + 1);
                        float mh = Math.Max(4, px(middle.TickHeight, radius * 0.05f));
                        PaintTick(g, at, angle(mv), mh, Math.Max(1, px(middle.TickWidth, 1)), FillAt(middle.Fill, middle.CustomIntervals, mv), middle.Stroke);
                    }
                }

            foreach (Pointer pointer in scale.Pointers)
            {
                float length = radius * (pointer.PointerWidth?.Value ?? 80) / 100 * 0.9f, thickness = Math.Max(6, radius * 0.12f);
                pointer.RenderSize = new SizeF(length, thickness);
                GraphicsState state = g.Save();
                // The pointer's own frame: x runs from the hub (x = 0) to the tip, y across its thickness,
                // and the hub, at 10% of the length and mid-thickness, sits on the gauge centre.
                g.TranslateTransform(c.X, c.Y);
                g.RotateTransform(angle(pointer.Value));
                g.TranslateTransform(-0.1f * length, -thickness / 2);
                if (!Raise(PrepaintPointer, g, pointer))
                {
                    PointF[] needle = { new PointF(0, thickness * 0.3f), new PointF(length, thickness / 2), new PointF(0, thickness * 0.7f) };
                    if (pointer.Fill != null)
                        using (System.Drawing.Brush b = pointer.Fill.CreateGdiBrush(new RectangleF(0, 0, length, thickness)))
                            g.FillPolygon(b, needle);
                    using (System.Drawing.Pen p = pointer.Stroke.CreateGdiPen())
                        g.DrawPolygon(p, needle);
                }
                g.Restore(state);
            }
        }

        static MindFusion.Drawing.Brush FillAt(MindFusion.Drawing.Brush fill, List<CustomInterval> intervals, float value)
        {
            CustomInterval interval = intervals.Where(i => value >= i.MinValue && i.Fill != null).OrderByDescending(i => i.MinValue).FirstOrDefault();
            return interval?.Fill ?? fill;
        }

        static void PaintTick(Graphics g, Func<float, float, PointF> at, float angle, float height, float width,
            MindFusion.Drawing.Brush fill, MindFusion.Drawing.Pen stroke)
        {
            PointF outer = at(angle, 0), inner = at(angle, height);
            double a = Math.Atan2(inner.Y - outer.Y, inner.X - outer.X) + Math.PI / 2;
            float dx = (float)Math.Cos(a) * width / 2, dy = (float)Math.Sin(a) * width / 2;
            PointF[] box = { new PointF(outer.X - dx, outer.Y - dy), new PointF(outer.X + dx, outer.Y + dy), new PointF(inner.X + dx, inner.Y + dy), new PointF(inner.X - dx, inner.Y - dy) };
            if (fill != null)
                using (System.Drawing.Brush b = fill.CreateGdiBrush(new RectangleF(outer, new SizeF(1, 1))))
                    g.FillPolygon(b, box);
            if (stroke != null)
                using (System.Drawing.Pen p = stroke.CreateGdiPen())
                    if (p.Color.A > 0) g.DrawPolygon(p, box);
        }
    }
}
