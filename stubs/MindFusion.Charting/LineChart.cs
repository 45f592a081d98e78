// Stand-in for MindFusion.Charting.LineChart (not served), written from 023's calls: the series of YData against
// XData (numbers or dates) as lines, curves, markers or pillars, with their axes, painted with System.Drawing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using MindFusion.Charting.WinForms;
using MindFusion.Drawing;
using MBrush = MindFusion.Drawing.Brush;
using MPen = MindFusion.Drawing.Pen;

namespace MindFusion.Charting
{
    public class LineChart : AxesChart
    {
        public SeriesCollection XData { get; set; } = new SeriesCollection();
        public SeriesCollection YData { get; set; } = new SeriesCollection();
        public LineTypes LineType { get; set; }
        public List<MPen> ChartPens { get; } = new List<MPen>();
        public List<MPen> ShapePens { get; } = new List<MPen>();
        public BrushCollection ShapeBrushes { get; } = new BrushCollection();
        public List<Shape> Shapes { get; } = new List<Shape>();
        public List<int> ShapeSizes { get; } = new List<int>();

        static readonly Color[] LineColors = { Color.SteelBlue, Color.IndianRed, Color.SeaGreen, Color.Goldenrod, Color.MediumPurple };

        MPen SeriesPen(int s) => ChartPens.Count > 0 ? ChartPens[s % ChartPens.Count] : new MPen(LineColors[s % LineColors.Length], 2);

        /// <summary>The X of point i of series s: its XData value (a number or a date), else its index.</summary>
        double[] XValues(int s, int count)
        {
            var x = new double[count];
            IList raw = XData.Count > 0 ? XData.Raw(Math.Min(s, XData.Count - 1)) : null;
            for (int i = 0; i < count; i++)
            {
                double v = raw != null && i < raw.Count ? SeriesCollection.ToDouble(raw[i]) : double.NaN;
                x[i] = double.IsNaN(v) ? i : v;
            }
            return x;
        }

        internal override void PaintChart(Graphics g, RectangleF area)
        {
            var ys = Enumerable.Range(0, YData.Count).Select(YData.Values).ToList();
            var xs = ys.Select((y, s) => XValues(s, y.Count)).ToList();
            AxisSettings xa = XAxisSettings, ya = YAxisSettings;
            Scale(ya, ys.SelectMany(y => y), out double ymin, out double ymax);
            double[] allX = xs.SelectMany(x => x).ToArray();
            double xmin = xa.StartDateTime != default(DateTime) ? xa.StartDateTime.ToOADate() : xa.HasMin ? xa.MinValue : allX.Length > 0 ? allX.Min() : 0;
            double xmax = xa.EndDateTime != default(DateTime) ? xa.EndDateTime.ToOADate() : xa.HasMax ? xa.MaxValue : allX.Length > 0 ? allX.Max() : 1;
            if (xmax <= xmin) xmax = xmin + 1;

            Font xFont = DefaultFont(xa.LabelFont, LabelFont);
            bool xLabelsGiven = XLabels.Length > 0;
            float xRoom = 0;
            if (Shows(xa))
                xRoom = xLabelsGiven
                    ? Enumerable.Range(0, XLabels.Length).Max(i => Turned(g.MeasureString(XLabels.Get(0, i) ?? "", xFont), xa.RotationAngle).Height)
                    : ValueLabelSize(g, xa, xmin, xmax).Height;
            SizeF ySize = ValueLabelSize(g, ya, ymin, ymax);
            RectangleF plot = RectangleF.FromLTRB(area.Left + ySize.Width + ya.DivMarkerLength + 4 + TitleRoom(g, ya, LabelFont), area.Top + 6,
                area.Right - 10, area.Bottom - xRoom - xa.DivMarkerLength - 4 - TitleRoom(g, xa, LabelFont));
            if (plot.Width < 4 || plot.Height < 4) return;

            PaintValueAxis(g, plot, ya, ymin, ymax, false);
            Func<double, float> px = v => plot.Left + (float)((v - xmin) / (xmax - xmin)) * plot.Width;
            Func<double, float> py = v => plot.Bottom - (float)((Math.Max(ymin, Math.Min(ymax, v)) - ymin) / (ymax - ymin)) * plot.Height;
            if (xLabelsGiven)
                PaintGivenXLabels(g, plot, xs.Count > 0 ? xs[0] : new double[0], px, xFont);
            else
                PaintValueAxis(g, plot, xa, xmin, xmax, true);

            LineTypes type = LineType == 0 ? LineTypes.Lines : LineType;
            for (int s = 0; s < ys.Count; s++)
            {
                PointF[] points = ys[s].Select((y, i) => new PointF(px(xs[s][i]), py(y))).Where(p => !float.IsNaN(p.Y)).ToArray();
                if (points.Length == 0) continue;
                using (System.Drawing.Pen pen = SeriesPen(s).CreateGdiPen())
                {
                    if ((type & LineTypes.Pillar) != 0)
                        foreach (PointF p in points)
                            g.DrawLine(pen, p.X, py(Math.Max(ymin, 0)), p.X, p.Y);
                    if ((type & LineTypes.Spline) != 0 && points.Length > 1)
                        g.DrawCurve(pen, points);
                    else if ((type & LineTypes.Lines) != 0 && points.Length > 1)
                        g.DrawLines(pen, points);
                }
                if ((type & LineTypes.Points) != 0)
                    foreach (PointF p in points)
                        PaintMarker(g, s, p);
            }
            PaintAxisLines(g, plot);
            PaintAxisTitles(g, area, xa, ya);
        }

        /// <summary>XLabels under the points of the first series, skipping those that would overlap.</summary>
        void PaintGivenXLabels(Graphics g, RectangleF plot, double[] x, Func<double, float> px, Font font)
        {
            AxisSettings xa = XAxisSettings;
            int n = XLabels.Length;
            float lastEnd = float.MinValue;
            using (System.Drawing.Brush text = Gdi(xa.LabelBrush, Color.Black))
            using (System.Drawing.Pen axis = Gdi(AxisPen, Color.Black))
                for (int i = 0; i < n; i++)
                {
                    float p = i < x.Length ? px(x[i]) : plot.Left + (n == 1 ? 0 : i * plot.Width / (n - 1));
                    g.DrawLine(axis, p, plot.Bottom, p, plot.Bottom + xa.DivMarkerLength);
                    string label = XLabels.Get(0, i);
                    float width = xa.RotationAngle != 0 ? font.GetHeight(g) : g.MeasureString(label ?? "", font).Width;
                    if (!Shows(xa) || p - width / 2 < lastEnd) continue;
                    Label(g, label, font, text, new PointF(p, plot.Bottom + xa.DivMarkerLength + 2 + xa.LabelOffset), xa.RotationAngle, true);
                    lastEnd = p + width / 2 + 2;
                }
        }

        void PaintMarker(Graphics g, int s, PointF p)
        {
            float size = ShapeSizes.Count > 0 ? ShapeSizes[s % ShapeSizes.Count] : 6, h = size / 2;
            Shape shape = Shapes.Count > 0 ? Shapes[s % Shapes.Count] : Shape.Rectangle;
            MBrush fill = ShapeBrushes.Count > 0 ? ShapeBrushes[s % ShapeBrushes.Count] : null;
            MPen outline = ShapePens.Count > 0 ? ShapePens[s % ShapePens.Count] : SeriesPen(s);
            var path = new GraphicsPath();
            switch (shape)
            {
                case Shape.Triangle1: path.AddPolygon(new[] { new PointF(p.X, p.Y - h), new PointF(p.X + h, p.Y + h), new PointF(p.X - h, p.Y + h) }); break;
                case Shape.Diamond: path.AddPolygon(new[] { new PointF(p.X, p.Y - h), new PointF(p.X + h, p.Y), new PointF(p.X, p.Y + h), new PointF(p.X - h, p.Y) }); break;
                case Shape.Plus:
                    path.AddLine(p.X - h, p.Y, p.X + h, p.Y); path.StartFigure(); path.AddLine(p.X, p.Y - h, p.X, p.Y + h); break;
                default: path.AddRectangle(new RectangleF(p.X - h, p.Y - h, size, size)); break;
            }
            if (fill != null && shape != Shape.Plus)
                using (System.Drawing.Brush b = fill.CreateGdiBrush(path.GetBounds()))
                    g.FillPath(b, path);
            using (System.Drawing.Pen pen = outline.CreateGdiPen())
                g.DrawPath(pen, path);
            path.Dispose();
        }

        internal override void PaintLegendSwatch(Graphics g, int index, RectangleF box)
        {
            using (System.Drawing.Pen pen = SeriesPen(index).CreateGdiPen())
            {
                pen.Width = Math.Min(pen.Width, box.Height / 2);
                g.DrawLine(pen, box.Left, box.Top + box.Height / 2, box.Right, box.Top + box.Height / 2);
            }
        }
    }
}
