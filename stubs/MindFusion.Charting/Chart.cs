// Stand-in for the common part of MindFusion's charts (not served), written from 023's calls: frame, titles,
// legend and margins, painted with System.Drawing; each chart kind paints its own plot inside. A WinForms control,
// as 023 casts charts to Control; DrawToBitmap paints directly, without a window.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Linq;
using MindFusion.Charting.WinForms;
using MBrush = MindFusion.Drawing.Brush;
using MPen = MindFusion.Drawing.Pen;

namespace MindFusion.Charting
{
    public abstract class Chart : System.Windows.Forms.Control
    {
        static readonly Color[] Palette =
        {
            Color.SteelBlue, Color.IndianRed, Color.SeaGreen, Color.Goldenrod, Color.MediumPurple,
            Color.DarkOrange, Color.CadetBlue, Color.OliveDrab, Color.Sienna, Color.SlateGray
        };

        protected Chart() { BackColor = Color.White; }

        protected override System.Drawing.Size DefaultSize => new System.Drawing.Size(300, 200);

        public BorderType BorderType { get; set; }
        public ResizeType ResizeType { get; set; }
        public TextRenderingHint TextRenderingHint { get; set; } = TextRenderingHint.AntiAlias;
        public Margins ChartMargins { get; set; }

        public string TitleText { get; set; }
        public Font TitleFont { get; set; }
        public MBrush TitleBrush { get; set; }
        public float TitleOffset { get; set; } = 5;
        public string SubTitleText { get; set; }
        public Font SubTitleFont { get; set; }
        public MBrush SubTitleBrush { get; set; }
        public float SubTitleOffset { get; set; } = 2;

        public Font LabelFont { get; set; }
        public MBrush LabelBrush { get; set; }
        public MindFusion.Drawing.BrushCollection ChartBrushes { get; set; } = new MindFusion.Drawing.BrushCollection();
        public SortOrder SortOrder { get; set; }

        public List<string> LegendLabels { get; set; } = new List<string>();
        public Font LegendFont { get; set; }
        public MBrush LegendBrush { get; set; }
        public Position LegendPosition { get; set; }
        public Alignment LegendAlignment { get; set; }
        public Border LegendBorder { get; set; }
        public int LegendColumns { get; set; } = 1;
        public float LegendWidth { get; set; }
        public float LegendOffset { get; set; }
        public float LegendBorderMargin { get; set; } = 4;

        /// <summary>Paints the whole chart into <paramref name="target"/> of the bitmap, filling that rectangle.</summary>
        public new void DrawToBitmap(Bitmap bitmap, Rectangle target)
        {
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                g.SetClip(target);
                g.TranslateTransform(target.X, target.Y);
                g.SmoothingMode = SmoothingMode.AntiAlias;
                g.TextRenderingHint = TextRenderingHint;
                PaintAll(g, new RectangleF(0, 0, target.Width, target.Height));
            }
        }

        protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
        {
            base.OnPaint(e);
            PaintAll(e.Graphics, new RectangleF(0, 0, Width, Height));
        }

        void PaintAll(Graphics g, RectangleF area)
        {
            using (var back = new System.Drawing.SolidBrush(BackColor))
                g.FillRectangle(back, area);
            if (BorderType != 0 && BorderType != BorderType.None)
            {
                if (BorderType == BorderType.DropShadow)
                {
                    g.FillRectangle(Brushes.Gray, area.Right - 4, area.Top + 4, 4, area.Height - 4);
                    g.FillRectangle(Brushes.Gray, area.Left + 4, area.Bottom - 4, area.Width - 4, 4);
                    area.Width -= 4; area.Height -= 4;
                }
                g.DrawRectangle(Pens.DimGray, area.X, area.Y, area.Width - 1, area.Height - 1);
                area.Inflate(-4, -4);
            }
            float y = area.Top + TitleOffset;
            y = PaintTitle(g, TitleText, TitleFont ?? new Font(FontFamily.GenericSansSerif, 12, FontStyle.Bold), TitleBrush, area, y);
            if (!string.IsNullOrEmpty(SubTitleText))
                y = PaintTitle(g, SubTitleText, SubTitleFont ?? new Font(FontFamily.GenericSansSerif, 10), SubTitleBrush, area, y + SubTitleOffset);
            area = RectangleF.FromLTRB(area.Left, y + 4, area.Right, area.Bottom);
            if (LegendLabels != null && LegendLabels.Count > 0)
                area = PaintLegend(g, area);
            if (ChartMargins != null)
                area = RectangleF.FromLTRB(area.Left + ChartMargins.Left, area.Top + ChartMargins.Top,
                    area.Right - ChartMargins.Right, area.Bottom - ChartMargins.Bottom);
            if (area.Width > 4 && area.Height > 4)
                PaintChart(g, area);
        }

        static float PaintTitle(Graphics g, string text, Font font, MBrush brush, RectangleF area, float y)
        {
            if (string.IsNullOrEmpty(text)) return y;
            SizeF size = g.MeasureString(text, font, (int)area.Width);
            using (var format = new StringFormat { Alignment = StringAlignment.Center })
            using (System.Drawing.Brush b = Gdi(brush, Color.Black))
                g.DrawString(text, font, b, new RectangleF(area.Left, y, area.Width, size.Height + 2), format);
            return y + size.Height;
        }

        /// <summary>Draws the legend beside the plot at LegendPosition and returns what is left for the plot.</summary>
        RectangleF PaintLegend(Graphics g, RectangleF area)
        {
            Font font = LegendFont ?? new Font(FontFamily.GenericSansSerif, 9);
            int n = LegendLabels.Count, columns = Math.Max(1, LegendColumns), rows = (n + columns - 1) / columns;
            float pad = LegendBorderMargin, rowHeight = font.GetHeight(g) + 4, swatch = rowHeight - 6;
            float columnWidth = LegendLabels.Max(l => g.MeasureString(l ?? "", font).Width) + swatch + 8;
            float width = LegendWidth > 0 ? LegendWidth : columns * columnWidth + 2 * pad;
            float height = rows * rowHeight + 2 * pad;
            columnWidth = (width - 2 * pad) / columns;
            RectangleF box;
            Position position = LegendPosition == 0 ? Position.Right : LegendPosition;
            if (position == Position.Right || position == Position.Left)
            {
                width = Math.Min(width, area.Width / 2);
                float top = LegendAlignment == Alignment.Near ? area.Top : LegendAlignment == Alignment.Far
                    ? area.Bottom - height : area.Top + (area.Height - height) / 2;
                float left = position == Position.Right ? area.Right - width - LegendOffset : area.Left + LegendOffset;
                box = new RectangleF(left, top, width, height);
                area = position == Position.Right ? RectangleF.FromLTRB(area.Left, area.Top, box.Left - 4, area.Bottom)
                    : RectangleF.FromLTRB(box.Right + 4, area.Top, area.Right, area.Bottom);
            }
            else
            {
                width = Math.Min(width, area.Width);
                float left = LegendAlignment == Alignment.Near ? area.Left : LegendAlignment == Alignment.Far
                    ? area.Right - width : area.Left + (area.Width - width) / 2;
                float top = position == Position.Top ? area.Top + LegendOffset : area.Bottom - height - LegendOffset;
                box = new RectangleF(left, top, width, height);
                area = position == Position.Top ? RectangleF.FromLTRB(area.Left, box.Bottom + 4, area.Right, area.Bottom)
                    : RectangleF.FromLTRB(area.Left, area.Top, area.Right, box.Top - 4);
            }
            if (LegendBorder != 0)
                using (System.Drawing.Pen pen = LegendFramePen())
                    g.DrawRectangle(pen, box.X, box.Y, box.Width, box.Height);
            using (System.Drawing.Brush text = Gdi(LegendBrush, Color.Black))
                for (int i = 0; i < n; i++)
                {
                    float x = box.Left + pad + (i % columns) * columnWidth, y = box.Top + pad + (i / columns) * rowHeight;
                    PaintLegendSwatch(g, i, new RectangleF(x, y + 3, swatch, swatch));
                    g.DrawString(LegendLabels[i] ?? "", font, text, new RectangleF(x + swatch + 4, y, columnWidth - swatch - 4, rowHeight));
                }
            return area;
        }

        internal virtual System.Drawing.Pen LegendFramePen() => new System.Drawing.Pen(Color.DimGray);

        /// <summary>The colour sample of legend entry <paramref name="index"/>.</summary>
        internal virtual void PaintLegendSwatch(Graphics g, int index, RectangleF box)
        {
            using (System.Drawing.Brush b = ItemBrush(index).CreateGdiBrush(box))
                g.FillRectangle(b, box);
        }

        internal abstract void PaintChart(Graphics g, RectangleF plotArea);

        /// <summary>The brush of item <paramref name="index"/>: from ChartBrushes, in turn, else a built-in colour.</summary>
        internal MBrush ItemBrush(int index)
        {
            if (ChartBrushes != null && ChartBrushes.Count > 0)
                return ChartBrushes[index % ChartBrushes.Count];
            return new MindFusion.Drawing.SolidBrush(Palette[index % Palette.Length]);
        }

        internal static System.Drawing.Brush Gdi(MBrush brush, Color fallback) =>
            brush != null ? brush.CreateGdiBrush(new RectangleF(0, 0, 1, 1)) : new System.Drawing.SolidBrush(fallback);

        internal static System.Drawing.Pen Gdi(MPen pen, Color fallback) =>
            pen != null ? pen.CreateGdiPen() : new System.Drawing.Pen(fallback);

        internal static Color ColorOf(MBrush brush)
        {
            using (System.Drawing.Brush b = brush.CreateGdiBrush(new RectangleF(0, 0, 1, 1)))
                return (b as System.Drawing.SolidBrush)?.Color ?? Color.Gray;
        }

        internal static Font DefaultFont(params Font[] fonts) =>
            fonts.FirstOrDefault(f => f != null) ?? new Font(FontFamily.GenericSansSerif, 8);

        /// <summary>A round step that gives about five to ten ticks over <paramref name="range"/>.</summary>
        internal static double NiceStep(double range)
        {
            if (range <= 0 || double.IsNaN(range) || double.IsInfinity(range)) return 1;
            double raw = range / 6, magnitude = Math.Pow(10, Math.Floor(Math.Log10(raw))), f = raw / magnitude;
            return (f <= 1 ? 1 : f <= 2 ? 2 : f <= 5 ? 5 : 10) * magnitude;
        }
    }
}
