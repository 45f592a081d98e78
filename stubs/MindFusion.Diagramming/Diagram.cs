// Stand-in for MindFusion.Diagramming.Diagram and its Factory (not served), written from 023's calls: holds the
// nodes and links in z-order, fits its bounds to them, and draws them into a bitmap with System.Drawing
// (one diagram unit is one pixel at 100%).
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using Brush = MindFusion.Drawing.Brush;

namespace MindFusion.Diagramming
{
    public class Diagram : IDisposable
    {
        internal readonly List<DiagramItem> ZOrder = new List<DiagramItem>();
        readonly List<DiagramLink> links = new List<DiagramLink>();

        public Diagram()
        {
            Nodes = new DiagramNodeCollection(this);
            Factory = new Factory(this);
        }

        public DiagramNodeCollection Nodes { get; }
        public ReadOnlyCollection<DiagramLink> Links => links.AsReadOnly();
        public Factory Factory { get; }
        public RectangleF Bounds { get; set; } = new RectangleF(0, 0, 800, 600);
        public Font Font { get; set; } = new Font(FontFamily.GenericSansSerif, 10);
        public Brush BackBrush { get; set; } = new MindFusion.Drawing.SolidBrush(Color.White);

        public void Dispose() { }

        internal void Add(DiagramItem item)
        {
            item.Owner = this;
            ZOrder.Add(item);
            if (item is DiagramNode node) Nodes.Add(node);
            if (item is DiagramLink link)
            {
                links.Add(link);
                link.Origin.Outgoing.Add(link);
                link.Destination.Incoming.Add(link);
            }
        }

        internal void SendToBack(DiagramItem item)
        {
            if (ZOrder.Remove(item)) ZOrder.Insert(0, item);
        }

        internal void Detach(DiagramNode node)
        {
            ZOrder.Remove(node);
            foreach (DiagramLink link in node.GetAllLinks())
            {
                links.Remove(link);
                ZOrder.Remove(link);
                link.Origin.Outgoing.Remove(link);
                link.Destination.Incoming.Remove(link);
            }
        }

        /// <summary>Bounds becomes the box around every node and link, widened by <paramref name="margin"/>.</summary>
        public void ResizeToFitItems(float margin)
        {
            var boxes = Nodes.Select(n => n.Bounds).Concat(links.Select(l => l.GetBounds())).ToList();
            if (boxes.Count == 0) return;
            RectangleF r = boxes.Aggregate(RectangleF.Union);
            r.Inflate(margin, margin);
            Bounds = r;
        }

        public Bitmap CreateImage() => CreateImage(Bounds, 100);

        /// <summary>Draws the part <paramref name="area"/> of the diagram at <paramref name="scale"/> percent.</summary>
        public Bitmap CreateImage(RectangleF area, float scale)
        {
            float k = scale / 100;
            var bitmap = new Bitmap(Math.Max(1, (int)Math.Ceiling(area.Width * k)), Math.Max(1, (int)Math.Ceiling(area.Height * k)));
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                g.SmoothingMode = SmoothingMode.AntiAlias;
                g.ScaleTransform(k, k);
                g.TranslateTransform(-area.X, -area.Y);
                if (BackBrush != null)
                    using (System.Drawing.Brush b = BackBrush.CreateGdiBrush(area))
                        g.FillRectangle(b, area);
                foreach (DiagramItem item in ZOrder)
                {
                    if (item is DiagramLink link) PaintLink(g, link);
                    else if (item is ShapeNode shape) PaintShape(g, shape);
                    else if (item is TableNode table) PaintTable(g, table);
                }
            }
            return bitmap;
        }

        void PaintShape(Graphics g, ShapeNode node)
        {
            RectangleF r = node.Bounds;
            if (!node.Transparent)
            {
                if (node.ShadowBrush != null && (node.ShadowOffsetX != 0 || node.ShadowOffsetY != 0))
                    using (System.Drawing.Brush b = node.ShadowBrush.CreateGdiBrush(r))
                        g.FillRectangle(b, r.X + node.ShadowOffsetX, r.Y + node.ShadowOffsetY, r.Width, r.Height);
                using (System.Drawing.Brush b = (node.Brush ?? new MindFusion.Drawing.SolidBrush(Color.White)).CreateGdiBrush(r))
                    g.FillRectangle(b, r);
                if (node.Pen != null)
                    using (System.Drawing.Pen p = node.Pen.CreateGdiPen())
                        g.DrawRectangle(p, r.X, r.Y, r.Width, r.Height);
            }
            if (node.Image != null)
            {
                float w = node.Image.Width, h = node.Image.Height;
                PointF at;
                switch (node.ImageAlign)
                {
                    case MindFusion.Drawing.ImageAlign.TopLeft: at = r.Location; break;
                    case MindFusion.Drawing.ImageAlign.TopCenter: at = new PointF(r.X + (r.Width - w) / 2, r.Y); break;
                    case MindFusion.Drawing.ImageAlign.South: at = new PointF(r.X + (r.Width - w) / 2, r.Bottom - h); break;
                    default: at = new PointF(r.X + (r.Width - w) / 2, r.Y + (r.Height - h) / 2); break;
                }
                g.DrawImage(node.Image, at.X, at.Y, w, h);
            }
            if (!string.IsNullOrEmpty(node.Text))
            {
                Thickness pad = node.TextPadding;
                RectangleF box = pad == null ? r : RectangleF.FromLTRB(r.Left + pad.Left, r.Top + pad.Top, r.Right - pad.Right, r.Bottom - pad.Bottom);
                using (var b = new System.Drawing.SolidBrush(node.TextColor))
                    g.DrawString(node.Text, node.Font ?? Font, b, box, node.TextFormat);
            }
        }

        void PaintTable(Graphics g, TableNode node)
        {
            RectangleF r = node.Bounds;
            using (System.Drawing.Brush b = (node.Brush ?? new MindFusion.Drawing.SolidBrush(Color.White)).CreateGdiBrush(r))
                g.FillRectangle(b, r);
            using (System.Drawing.Pen p = (node.Pen ?? new MindFusion.Drawing.Pen(Color.Black)).CreateGdiPen())
            {
                g.DrawRectangle(p, r.X, r.Y, r.Width, r.Height);
                g.DrawLine(p, r.Left, r.Top + node.CaptionHeight, r.Right, r.Top + node.CaptionHeight);
                for (int row = 1; row < node.Rows; row++)
                    g.DrawLine(p, r.Left, r.Top + node.CaptionHeight + row * node.RowHeight, r.Right, r.Top + node.CaptionHeight + row * node.RowHeight);
                for (int column = 1; column < node.Columns; column++)
                    g.DrawLine(p, r.Left + column * r.Width / node.Columns, r.Top + node.CaptionHeight, r.Left + column * r.Width / node.Columns, r.Bottom);
            }
            using (var b = new System.Drawing.SolidBrush(node.TextColor))
                for (int column = 0; column < node.Columns; column++)
                    for (int row = 0; row < node.Rows; row++)
                    {
                        TableNode.Cell cell = node[column, row];
                        var box = new RectangleF(r.Left + column * r.Width / node.Columns, r.Top + node.CaptionHeight + row * node.RowHeight, r.Width / node.Columns, node.RowHeight);
                        if (!string.IsNullOrEmpty(cell.Text))
                            g.DrawString(cell.Text, Font, b, box, cell.TextFormat ?? new StringFormat());
                    }
            if (!string.IsNullOrEmpty(node.Caption))
                using (var b = new System.Drawing.SolidBrush(node.TextColor))
                using (var format = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
                    g.DrawString(node.Caption, Font, b, new RectangleF(r.X, r.Y, r.Width, node.CaptionHeight), format);
        }

        /// <summary>The points of a link, its ends moved from the node centres to the node outlines.</summary>
        internal static PointF[] LinkPoints(DiagramLink link)
        {
            PointF[] points = link.ControlPoints.ToArray();
            if (points.Length < 2) return points;
            points[0] = ToEdge(link.Origin.Bounds, points[0], points[1]);
            points[points.Length - 1] = ToEdge(link.Destination.Bounds, points[points.Length - 1], points[points.Length - 2]);
            return points;
        }

        static PointF ToEdge(RectangleF r, PointF inside, PointF toward)
        {
            if (!r.Contains(inside) || r.Contains(toward)) return inside;
            float dx = toward.X - inside.X, dy = toward.Y - inside.Y, t = 1;
            if (dx > 0) t = Math.Min(t, (r.Right - inside.X) / dx);
            if (dx < 0) t = Math.Min(t, (r.Left - inside.X) / dx);
            if (dy > 0) t = Math.Min(t, (r.Bottom - inside.Y) / dy);
            if (dy < 0) t = Math.Min(t, (r.Top - inside.Y) / dy);
            return new PointF(inside.X + dx * t, inside.Y + dy * t);
        }

        static void PaintLink(Graphics g, DiagramLink link)
        {
            PointF[] points = LinkPoints(link);
            if (points.Length < 2) return;
            using (System.Drawing.Pen p = (link.Pen ?? new MindFusion.Drawing.Pen(Color.Black)).CreateGdiPen())
            {
                if (link.Style == LinkStyle.Bezier && points.Length >= 4 && (points.Length - 1) % 3 == 0)
                    g.DrawBeziers(p, points);
                else if (link.Style == LinkStyle.Bezier && points.Length > 2)
                    g.DrawCurve(p, points);
                else
                    g.DrawLines(p, points);
                if (link.HeadShape != null && link.HeadShape != ArrowHeads.None)
                {
                    PointF tip = points[points.Length - 1], from = points[points.Length - 2];
                    double a = Math.Atan2(tip.Y - from.Y, tip.X - from.X);
                    float s = link.HeadShapeSize * 2;
                    PointF[] head =
                    {
                        tip,
                        new PointF(tip.X - s * (float)Math.Cos(a - 0.4), tip.Y - s * (float)Math.Sin(a - 0.4)),
                        new PointF(tip.X - s * (float)Math.Cos(a + 0.4), tip.Y - s * (float)Math.Sin(a + 0.4))
                    };
                    using (var b = new System.Drawing.SolidBrush(p.Color))
                        g.FillPolygon(b, head);
                }
            }
        }
    }

    /// <summary>Creates the items of its diagram and adds them to it.</summary>
    public class Factory
    {
        readonly Diagram diagram;

        internal Factory(Diagram diagram) { this.diagram = diagram; }

        public ShapeNode CreateShapeNode(float x, float y, float width, float height) =>
            CreateShapeNode(new RectangleF(x, y, width, height));

        public ShapeNode CreateShapeNode(float x, float y, float width, float height, Shape shape) =>
            CreateShapeNode(new RectangleF(x, y, width, height), shape);

        public ShapeNode CreateShapeNode(RectangleF bounds) => CreateShapeNode(bounds, Shapes.Rectangle);

        public ShapeNode CreateShapeNode(RectangleF bounds, Shape shape)
        {
            // A new node takes its diagram's font, as the code sets only its size or style.
            var node = new ShapeNode { Bounds = bounds, Shape = shape, Font = diagram.Font };
            diagram.Add(node);
            return node;
        }

        public TableNode CreateTableNode(float x, float y, float width, float height)
        {
            var node = new TableNode { Bounds = new RectangleF(x, y, width, height) };
            diagram.Add(node);
            return node;
        }

        public DiagramLink CreateDiagramLink(DiagramNode origin, DiagramNode destination)
        {
            var link = new DiagramLink(origin, destination);
            diagram.Add(link);
            return link;
        }

        /// <summary>A link that ends at row <paramref name="row"/> of a table node.</summary>
        public DiagramLink CreateDiagramLink(DiagramNode origin, TableNode destination, int row)
        {
            DiagramLink link = CreateDiagramLink(origin, destination);
            link.Row = row;
            RectangleF r = destination.Bounds;
            link.ControlPoints[link.ControlPoints.Count - 1] =
                new PointF(r.Left, r.Top + destination.CaptionHeight + (row + 0.5f) * destination.RowHeight);
            return link;
        }
    }
}
