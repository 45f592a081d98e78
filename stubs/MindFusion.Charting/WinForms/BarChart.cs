// Stand-in for MindFusion.Charting.WinForms.BarChart (not served), written from 023's calls: bars of each series
// (side by side, stacked or overlapped, across or upright), their top labels, category labels and the value axis,
// painted with System.Drawing.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using MindFusion.Charting;
using MBrush = MindFusion.Drawing.Brush;

namespace MindFusion.Charting.WinForms
{
    public class BarChart : AxesChart
    {
        public SeriesCollection Data { get; set; } = new SeriesCollection();
        public BarType BarType { get; set; }
        public BarSeriesLayout BarSeriesLayout { get; set; }
        public LabelType TopLabelType { get; set; }
        public LabelCollection TopLabels { get; set; } = new LabelCollection();
        public float TopLabelOffset { get; set; }
        public NumberFormat TopLabelFormat { get; set; }
        public Border TopLabelBorder { get; set; }
        /// <summary>Gap between bars, against BarWidth: the bars of a category take BarWidth/(BarWidth+DistBtwBars) of it.</summary>
        public float DistBtwBars { get; set; } = 20;
        public float BarWidth { get; set; } = 30;
        /// <summary>Space before the first and after the last category.</summary>
        public float Offset { get; set; } = 5;
        public int DistBtwSeries { get; set; }
        public List<string> ClusterLabels { get; set; }
        public MBrush AxisShadowBrush { get; set; }
        public LabelOrientation YGridLabelsOrientation { get; set; }

        public Image CreateBitmap()
        {
            var bitmap = new Bitmap(Math.Max(1, Width), Math.Max(1, Height));
            DrawToBitmap(bitmap, new Rectangle(0, 0, bitmap.Width, bitmap.Height));
            return bitmap;
        }

        bool Stacked => BarSeriesLayout == BarSeriesLayout.Stacked;

        string CategoryLabel(int i)
        {
            LabelCollection first = Horizontal ? YLabels : XLabels, second = Horizontal ? XLabels : YLabels;
            return first.Get(0, i) ?? second.Get(0, i) ?? (ClusterLabels != null && i < ClusterLabels.Count ? ClusterLabels[i] : null);
        }

        internal override void PaintChart(Graphics g, RectangleF area)
        {
            var series = Enumerable.Range(0, Data.Count).Select(Data.Values).ToList();
            int n = series.Count == 0 ? 0 : series.Max(s => s.Count);
            IEnumerable<double> extent = Stacked
                ? Enumerable.Range(0, n).SelectMany(i => new[] { series.Sum(s => i < s.Count && s[i] > 0 ? s[i] : 0), series.Sum(s => i < s.Count && s[i] < 0 ? s[i] : 0) })
                : series.SelectMany(s => s);
            AxisSettings vs = Horizontal ? XAxisSettings : YAxisSettings, cs = Horizontal ? YAxisSettings : XAxisSettings;
            Scale(vs, extent, out double min, out double max);

            // Room for the labels around the plot.
            Font catFont = DefaultFont(cs.LabelFont, LabelFont), topFont = DefaultFont(LabelFont);
            SizeF catSize = SizeF.Empty;
            if (Shows(cs))
                for (int i = 0; i < n; i++)
                {
                    SizeF one = Turned(g.MeasureString(CategoryLabel(i) ?? "", catFont), cs.RotationAngle);
                    catSize = new SizeF(Math.Max(catSize.Width, one.Width), Math.Max(catSize.Height, one.Height));
                }
            SizeF valSize = ValueLabelSize(g, vs, min, max);
            float topRoom = topFont.GetHeight(g) + TopLabelOffset + 4;
            RectangleF plot = Horizontal
                ? RectangleF.FromLTRB(area.Left + catSize.Width + cs.DivMarkerLength + 4 + TitleRoom(g, cs, LabelFont), area.Top + 4,
                    area.Right - 8, area.Bottom - valSize.Height - vs.DivMarkerLength - 4 - TitleRoom(g, vs, LabelFont))
                : RectangleF.FromLTRB(area.Left + valSize.Width + vs.DivMarkerLength + 4 + TitleRoom(g, vs, LabelFont), area.Top + topRoom,
                    area.Right - 8, area.Bottom - catSize.Height - cs.DivMarkerLength - 4 - TitleRoom(g, cs, LabelFont));
            if (plot.Width < 4 || plot.Height < 4) return;

            PaintValueAxis(g, plot, vs, min, max, Horizontal);

            // The bars: category i has one slot along the category axis (the first at the bottom when across).
            float catLength = Horizontal ? plot.Height : plot.Width;
            float pad = n == 0 ? 0 : Math.Min(Offset, catLength / n / 4);
            float slot = n == 0 ? 0 : (catLength - 2 * pad) / n;
            float group = slot * Math.Max(0.2f, Math.Min(0.95f, BarWidth / Math.Max(1, BarWidth + DistBtwBars)));
            int lanes = Stacked || BarSeriesLayout == BarSeriesLayout.Overlap ? 1 : Math.Max(1, series.Count);
            Func<double, float> at = v => Horizontal ? plot.Left + (float)((Math.Max(min, Math.Min(max, v)) - min) / (max - min)) * plot.Width
                                                     : plot.Bottom - (float)((Math.Max(min, Math.Min(max, v)) - min) / (max - min)) * plot.Height;
            double zero = Math.Max(min, Math.Min(max, 0));
            using (System.Drawing.Brush labelBrush = Gdi(LabelBrush, Color.Black))
            using (System.Drawing.Brush catBrush = Gdi(cs.LabelBrush, Color.Black))
            using (System.Drawing.Pen axisPen = Gdi(AxisPen, Color.Black))
                for (int i = 0; i < n; i++)
                {
                    float slotStart = pad + i * slot + (slot - group) / 2;
                    double upper = 0, lower = 0;
                    for (int s = 0; s < series.Count; s++)
                    {
                        if (i >= series[s].Count || double.IsNaN(series[s][i])) continue;
                        double v = series[s][i], from = zero;
                        if (Stacked)
                        {
                            from = v >= 0 ? upper : lower;
                            if (v >= 0) upper += v; else lower += v;
                            v = from + v;
                        }
                        float laneWidth = group / lanes, lane = lanes == 1 ? 0 : s;
                        float c0 = slotStart + lane * laneWidth, c1 = c0 + laneWidth;
                        float a = at(from), b = at(v);
                        RectangleF bar = Horizontal
                            ? RectangleF.FromLTRB(Math.Min(a, b), plot.Bottom - c1, Math.Max(a, b), plot.Bottom - c0)
                            : RectangleF.FromLTRB(plot.Left + c0, Math.Min(a, b), plot.Left + c1, Math.Max(a, b));
                        MBrush brush = ItemBrush(series.Count == 1 ? i : s);
                        PaintBar(g, bar, brush);
                        string top = TopLabelText(s, i, series[s][i]);
                        if (top != null)
                        {
                            SizeF size = g.MeasureString(top, DefaultFont(LabelFont));
                            PointF p = Horizontal ? new PointF(bar.Right + TopLabelOffset + 2, bar.Top + (bar.Height - size.Height) / 2)
                                                  : new PointF(bar.Left + (bar.Width - size.Width) / 2, bar.Top - TopLabelOffset - size.Height - 2);
                            g.DrawString(top, DefaultFont(LabelFont), labelBrush, p);
                            if (TopLabelBorder != 0)
                                g.DrawRectangle(Pens.DimGray, p.X - 1, p.Y - 1, size.Width + 2, size.Height + 2);
                        }
                    }
                    if (Shows(cs))
                    {
                        float mid = pad + i * slot + slot / 2;
                        if (Horizontal)
                            Label(g, CategoryLabel(i), catFont, catBrush, new PointF(plot.Left - cs.DivMarkerLength - 2 - cs.LabelOffset, plot.Bottom - mid), cs.RotationAngle, false);
                        else
                            Label(g, CategoryLabel(i), catFont, catBrush, new PointF(plot.Left + mid, plot.Bottom + cs.DivMarkerLength + 2 + cs.LabelOffset), cs.RotationAngle, true);
                    }
                }
            PaintAxisLines(g, plot);
            PaintAxisTitles(g, area, XAxisSettings, YAxisSettings);
        }

        void PaintBar(Graphics g, RectangleF bar, MBrush brush)
        {
            if (bar.Width <= 0 || bar.Height <= 0) return;
            float depth = BarType == BarType.Bar3D ? Math.Min(Depth3D, Math.Min(bar.Width, bar.Height) / 2) : 0;
            if (depth > 0)
            {
                Color c = ColorOf(brush), dark = Color.FromArgb(c.A, c.R * 2 / 3, c.G * 2 / 3, c.B * 2 / 3);
                PointF[] top = { new PointF(bar.Left, bar.Top), new PointF(bar.Left + depth, bar.Top - depth), new PointF(bar.Right + depth, bar.Top - depth), new PointF(bar.Right, bar.Top) };
                PointF[] side = { new PointF(bar.Right, bar.Top), new PointF(bar.Right + depth, bar.Top - depth), new PointF(bar.Right + depth, bar.Bottom - depth), new PointF(bar.Right, bar.Bottom) };
                using (var b = new System.Drawing.SolidBrush(dark))
                {
                    g.FillPolygon(b, top);
                    g.FillPolygon(b, side);
                }
            }
            using (System.Drawing.Brush b = brush.CreateGdiBrush(bar))
                g.FillRectangle(b, bar);
        }

        /// <summary>The label over a bar: its TopLabels text where given, else the value as TopLabelType asks.</summary>
        string TopLabelText(int series, int index, double value)
        {
            if (TopLabelType == 0 || TopLabelType == LabelType.None) return null;
            string text = TopLabels.Get(series, index);
            if (text != null) return text;
            if (TopLabelType == LabelType.Custom) return null;
            AxisSettings vs = Horizontal ? XAxisSettings : YAxisSettings;
            return (TopLabelFormat ?? vs.NumberFormat ?? NumberFormat.General).Format(value);
        }
    }
}
