// Stand-in for MindFusion.Charting.WinForms.PieChart (not served), written from 023's calls: one slice per value
// of Data in the ChartBrushes colours, with outer labels (value, percentage or given text) and inner value labels,
// painted with System.Drawing.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using MindFusion.Charting;
using MBrush = MindFusion.Drawing.Brush;
using MPen = MindFusion.Drawing.Pen;

namespace MindFusion.Charting.WinForms
{
    public class PieChart : Chart
    {
        public DoubleCollection Data { get; set; } = new DoubleCollection();
        public PieType PieType { get; set; }
        public List<string> OuterLabels { get; set; } = new List<string>();
        public LabelType OuterLabelType { get; set; }
        public Border OuterLabelBorder { get; set; }
        public NumberFormat InnerLabelFormat { get; set; }
        public bool MultiColoredLabels { get; set; }
        /// <summary>Radius in pixels; 0 or too large fits the pie to the plot.</summary>
        public float RadiusLength { get; set; }
        public string FontName { get; set; }
        public int Pie3DThickness { get; set; } = 10;
        public int PieMargins { get; set; }
        public int PointerLength { get; set; } = 10;
        /// <summary>Angle of the first slice's start, in degrees clockwise from three o'clock.</summary>
        public int StartAngle { get; set; }
        public MPen LegendPen { get; set; }

        internal override System.Drawing.Pen LegendFramePen() => Gdi(LegendPen, Color.DimGray);

        Font LabelFontOf(float size) => LabelFont ?? new Font(string.IsNullOrEmpty(FontName) ? FontFamily.GenericSansSerif.Name : FontName, size);

        internal override void PaintChart(Graphics g, RectangleF area)
        {
            double[] values = Data.Select(v => double.IsNaN(v) || v < 0 ? 0 : v).ToArray();
            double total = values.Sum();
            Font font = LabelFontOf(9);
            bool outer = OuterLabelType != LabelType.None && (OuterLabelType != 0 || OuterLabels.Count > 0);
            float labelRoom = outer ? PointerLength + 4 + Math.Max(font.GetHeight(g), values.Length == 0 ? 0 :
                Enumerable.Range(0, values.Length).Max(i => g.MeasureString(OuterText(i, values[i], total) ?? "", font).Width)) : 0;
            float depth = PieType == PieType.Pie3D ? Pie3DThickness : 0;
            float fit = Math.Min(area.Width - 2 * labelRoom, area.Height - depth - 2 * (outer ? font.GetHeight(g) + PointerLength + 4 : 0)) / 2 - PieMargins;
            if (fit < 10) fit = Math.Min(area.Width, area.Height) / 2 - PieMargins;
            float r = RadiusLength > 0 ? Math.Min(RadiusLength, fit) : fit;
            if (r < 2 || total <= 0) return;
            var center = new PointF(area.Left + area.Width / 2, area.Top + (area.Height - depth) / 2);
            var disc = new RectangleF(center.X - r, center.Y - r, 2 * r, 2 * r);

            int[] order = Enumerable.Range(0, values.Length).ToArray();
            if (SortOrder == SortOrder.Ascending) order = order.OrderBy(i => values[i]).ToArray();
            if (SortOrder == SortOrder.Descending) order = order.OrderByDescending(i => values[i]).ToArray();
            float direction = SortOrder == SortOrder.CounterClockwise ? -1 : 1;
            var sweeps = new List<(int index, float start, float sweep)>();
            float angle = StartAngle;
            foreach (int i in order)
            {
                float sweep = (float)(360 * values[i] / total) * direction;
                sweeps.Add((i, angle, sweep));
                angle += sweep;
            }
            for (float d = depth; d > 0; d--)
                foreach (var (i, start, sweep) in sweeps)
                {
                    Color c = ColorOf(ItemBrush(i));
                    using (var b = new System.Drawing.SolidBrush(Color.FromArgb(c.A, c.R * 2 / 3, c.G * 2 / 3, c.B * 2 / 3)))
                        if (Math.Abs(sweep) > 0) g.FillPie(b, disc.X, disc.Y + d, disc.Width, disc.Height, start, sweep);
                }
            using (var edge = new System.Drawing.Pen(BackColor))
                foreach (var (i, start, sweep) in sweeps)
                {
                    if (Math.Abs(sweep) <= 0) continue;
                    using (System.Drawing.Brush b = ItemBrush(i).CreateGdiBrush(disc))
                        g.FillPie(b, disc.X, disc.Y, disc.Width, disc.Height, start, sweep);
                    g.DrawPie(edge, disc.X, disc.Y, disc.Width, disc.Height, start, sweep);
                }
            if (PieType == PieType.Donut)
                using (var hole = new System.Drawing.SolidBrush(BackColor))
                    g.FillEllipse(hole, center.X - r / 2, center.Y - r / 2, r, r);

            using (System.Drawing.Brush labelBrush = Gdi(LabelBrush, Color.Black))
            using (var format = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
                foreach (var (i, start, sweep) in sweeps)
                {
                    double mid = (start + sweep / 2) * Math.PI / 180;
                    float cos = (float)Math.Cos(mid), sin = (float)Math.Sin(mid);
                    if (InnerLabelFormat != null && values[i] > 0)
                        g.DrawString(InnerLabelFormat.Format(values[i]), font, labelBrush,
                            new PointF(center.X + cos * r * (PieType == PieType.Donut ? 0.75f : 0.6f), center.Y + sin * r * (PieType == PieType.Donut ? 0.75f : 0.6f)), format);
                    string text = outer ? OuterText(i, values[i], total) : null;
                    if (string.IsNullOrEmpty(text)) continue;
                    var tip = new PointF(center.X + cos * (r + PointerLength), center.Y + sin * (r + PointerLength));
                    if (PointerLength > 0)
                        g.DrawLine(Pens.DimGray, center.X + cos * r, center.Y + sin * r, tip.X, tip.Y);
                    SizeF size = g.MeasureString(text, font);
                    var box = new RectangleF(tip.X + (cos >= 0 ? 2 : -size.Width - 2), tip.Y - size.Height / 2 + sin * size.Height / 2, size.Width, size.Height);
                    using (System.Drawing.Brush own = MultiColoredLabels ? ItemBrush(i).CreateGdiBrush(box) : null)
                        g.DrawString(text, font, own ?? labelBrush, box);
                    if (OuterLabelBorder != 0)
                        g.DrawRectangle(Pens.DimGray, box.X - 1, box.Y - 1, box.Width + 2, box.Height + 2);
                }
        }

        /// <summary>The outer label of slice i: its OuterLabels text, its share in percent, or its value.</summary>
        string OuterText(int i, double value, double total)
        {
            string given = i < OuterLabels.Count ? OuterLabels[i] : null;
            switch (OuterLabelType)
            {
                case LabelType.Percentage: return total > 0 ? (100 * value / total).ToString("0.#", CultureInfo.CurrentCulture) + "%" : null;
                case LabelType.Value: return given ?? value.ToString("G", CultureInfo.CurrentCulture);
                default: return given;
            }
        }
    }
}
