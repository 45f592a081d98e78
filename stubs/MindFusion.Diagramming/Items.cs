// Stand-in for the MindFusion.Diagramming items (not served), written from 023's calls: nodes with text, image
// and colours, table nodes, and links between nodes through control points. Diagram draws and exports them.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;
using MindFusion.Drawing;
using Brush = MindFusion.Drawing.Brush;
using Pen = MindFusion.Drawing.Pen;

namespace MindFusion.Diagramming
{
    /// <summary>A node outline (Shapes.Rectangle) or a link head (ArrowHeads.None).</summary>
    public class Shape
    {
        internal Shape(string id) { Id = id; }

        internal string Id;
    }

    public static class Shapes
    {
        public static Shape Rectangle { get; } = new Shape("Rectangle");
    }

    public static class ArrowHeads
    {
        public static Shape None { get; } = new Shape("None");
    }

    public enum LinkStyle
    {
        Polyline = 1, Bezier
    }

    public class Thickness
    {
        public Thickness(float left, float top, float right, float bottom)
        {
            Left = left; Top = top; Right = right; Bottom = bottom;
        }

        internal float Left, Top, Right, Bottom;
    }

    public abstract class DiagramItem
    {
        internal Diagram Owner;

        public object Tag { get; set; }
        public Brush Brush { get; set; }
        public Pen Pen { get; set; } = new Pen(Color.Black);
        public Brush ShadowBrush { get; set; }
        public Thickness TextPadding { get; set; }

        /// <summary>Moves the item under all others.</summary>
        public void ZBottom() => Owner?.SendToBack(this);
    }

    public abstract class DiagramNode : DiagramItem
    {
        internal readonly List<DiagramLink> Incoming = new List<DiagramLink>(), Outgoing = new List<DiagramLink>();
        RectangleF bounds;

        /// <summary>Moving a node moves the ends of its links with it.</summary>
        public RectangleF Bounds
        {
            get => bounds;
            set
            {
                bounds = value;
                foreach (DiagramLink link in Outgoing) link.MoveEnd(true);
                foreach (DiagramLink link in Incoming) link.MoveEnd(false);
            }
        }

        public RectangleF GetBounds() => Bounds;

        public IEnumerable<DiagramLink> GetAllLinks() => Incoming.Concat(Outgoing).ToList();

        public bool Intersects(DiagramNode node) => Bounds.IntersectsWith(node.Bounds);

        internal PointF Center => new PointF(bounds.X + bounds.Width / 2, bounds.Y + bounds.Height / 2);
    }

    public class ShapeNode : DiagramNode
    {
        public string Text { get; set; }
        public Font Font { get; set; }
        public Color TextColor { get; set; } = Color.Black;
        public StringFormat TextFormat { get; } = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center };
        public Image Image { get; set; }
        public ImageAlign ImageAlign { get; set; }
        public Shape Shape { get; set; } = Shapes.Rectangle;
        /// <summary>A transparent node draws its image and text only.</summary>
        public bool Transparent { get; set; }
        public int ShadowOffsetX { get; set; }
        public int ShadowOffsetY { get; set; }

        public Collection<DiagramLink> IncomingLinks => new Collection<DiagramLink>(Incoming.ToList());

        public Collection<DiagramLink> OutgoingLinks => new Collection<DiagramLink>(Outgoing.ToList());

        public IEnumerable<DiagramLink> GetAllOutgoingLinks() => Outgoing.ToList();

        /// <summary>The pixels the node covers, its shadow included.</summary>
        public Rectangle GetRepaintRect(bool includeConnected)
        {
            RectangleF r = Bounds;
            r = RectangleF.Union(r, new RectangleF(r.X + ShadowOffsetX, r.Y + ShadowOffsetY, r.Width, r.Height));
            if (includeConnected)
                foreach (DiagramLink link in GetAllLinks())
                    r = RectangleF.Union(r, link.GetBounds());
            return Rectangle.Round(r);
        }

        /// <summary>Sizes the node to its image, keeping its top-left corner.</summary>
        public void ResizeToFitImage()
        {
            if (Image != null)
                Bounds = new RectangleF(Bounds.X, Bounds.Y, Image.Width, Image.Height);
        }
    }

    /// <summary>A node drawn as a caption over a grid of Rows x Columns cells.</summary>
    public class TableNode : DiagramNode
    {
        public class Cell
        {
            public string Text { get; set; }
            public StringFormat TextFormat { get; set; }
        }

        public string Caption { get; set; }
        public int CaptionHeight { get; set; } = 20;
        public int RowHeight { get; set; } = 18;
        public Color TextColor { get; set; } = Color.Black;

        internal Cell[,] Cells = new Cell[1, 0];
        internal int Columns => Cells.GetLength(0);
        internal int Rows => Cells.GetLength(1);

        /// <summary>Resizes the grid, keeping the cells that still fit.</summary>
        public void RedimTable(int columns, int rows)
        {
            var cells = new Cell[columns, rows];
            for (int c = 0; c < columns; c++)
                for (int r = 0; r < rows; r++)
                    cells[c, r] = c < Columns && r < Rows ? Cells[c, r] : new Cell();
            Cells = cells;
        }

        public Cell this[int column, int row] => Cells[column, row];

        public void SetBounds(RectangleF bounds, bool updateLinks, bool updateLayout) => Bounds = bounds;
    }

    /// <summary>A link from Origin to Destination along ControlPoints (the first and last sit on the nodes).</summary>
    public class DiagramLink : DiagramItem
    {
        int segmentCount = 1;

        internal DiagramLink(DiagramNode origin, DiagramNode destination)
        {
            Origin = origin;
            Destination = destination;
            ControlPoints.Add(origin.Center);
            ControlPoints.Add(destination.Center);
        }

        public DiagramNode Origin { get; }
        public DiagramNode Destination { get; }
        public List<PointF> ControlPoints { get; } = new List<PointF>();
        public LinkStyle Style { get; set; }
        /// <summary>Drawn at the destination; null or ArrowHeads.None draws none.</summary>
        public Shape HeadShape { get; set; } = new Shape("Arrow");
        public float HeadShapeSize { get; set; } = 5;

        /// <summary>Setting it lays the control points out evenly between the two ends.</summary>
        public int SegmentCount
        {
            get => segmentCount;
            set
            {
                segmentCount = Math.Max(1, value);
                Straighten();
            }
        }

        internal int Row = -1;

        internal void Straighten()
        {
            PointF a = Origin.Center, b = Destination.Center;
            ControlPoints.Clear();
            for (int i = 0; i <= segmentCount; i++)
                ControlPoints.Add(new PointF(a.X + (b.X - a.X) * i / segmentCount, a.Y + (b.Y - a.Y) * i / segmentCount));
        }

        internal void MoveEnd(bool origin)
        {
            if (ControlPoints.Count < 2) { Straighten(); return; }
            if (origin) ControlPoints[0] = Origin.Center;
            else ControlPoints[ControlPoints.Count - 1] = Destination.Center;
        }

        internal RectangleF GetBounds()
        {
            float x0 = ControlPoints.Min(p => p.X), y0 = ControlPoints.Min(p => p.Y);
            return RectangleF.FromLTRB(x0, y0, ControlPoints.Max(p => p.X), ControlPoints.Max(p => p.Y));
        }
    }

    /// <summary>The nodes of a diagram; removing a node removes its links too.</summary>
    public class DiagramNodeCollection : Collection<DiagramNode>
    {
        readonly Diagram owner;

        internal DiagramNodeCollection(Diagram owner) { this.owner = owner; }

        protected override void RemoveItem(int index)
        {
            DiagramNode node = this[index];
            base.RemoveItem(index);
            owner.Detach(node);
        }
    }

    // Types that 023 names only in `using` lines (an alias or a static import).
    public class Point { }

    public class DiagramObject { }

    public static class ActionHandler { }
}

namespace MindFusion.Diagramming.Export.Visio
{
    public static class VisioShape
    {
        public static class VisioConstants { }
    }
}

// Namespaces that 023 only names in `using` lines: each holds one internal marker so that the line compiles.
namespace MindFusion.Diagramming.Actions { internal static class NamespaceMarker { } }
namespace MindFusion.Diagramming.Export.DocX.Net { internal static class NamespaceMarker { } }
namespace MindFusion.Diagramming.Export.Visio.VdxObjects { internal static class NamespaceMarker { } }
namespace MindFusion.Diagramming.Native { internal static class NamespaceMarker { } }
namespace MindFusion.Diagramming.Rendering { internal static class NamespaceMarker { } }
namespace MindFusion.Diagramming.Serialization { internal static class NamespaceMarker { } }
namespace MindFusion.Diagramming.WinForms { internal static class NamespaceMarker { } }
