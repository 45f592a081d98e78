// Stand-in for MindFusion.Diagramming.Export.VisioExporter (not served), written from 023's calls: writes the
// diagram as one page of a plain Visio 2003 XML drawing (.vdx): a rectangle with text (and its image, if any)
// per node, a connector per link, and the Connects that glue the connectors to the nodes.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace MindFusion.Diagramming.Export
{
    public class VisioExporter
    {
        static readonly XNamespace V = "http://schemas.microsoft.com/visio/2003/core";
        const double Dpi = 96;

        /// <summary>Accepted: every item of the diagram is exported.</summary>
        public bool ExportInvisibleItems { get; set; }

        /// <summary>Accepted: the diagram holds no groups to write.</summary>
        public bool CreateVisioGroups { get; set; }

        public void Export(Diagram diagram, string path)
        {
            RectangleF page = diagram.Bounds;
            double pageHeight = page.Height / Dpi;
            Func<double, string> inch = v => (v / Dpi).ToString("0.####", CultureInfo.InvariantCulture);
            Func<double, string> px = v => inch(v - page.X);
            Func<double, string> py = v => (pageHeight - (v - page.Y) / Dpi).ToString("0.####", CultureInfo.InvariantCulture);

            var ids = new Dictionary<DiagramItem, int>();
            var shapes = new List<XElement>();
            var connects = new List<XElement>();
            foreach (DiagramNode node in diagram.Nodes)
            {
                int id = ids[node] = ids.Count + 1;
                RectangleF r = node.Bounds;
                var shape = node as ShapeNode;
                var element = new XElement(V + "Shape", new XAttribute("ID", id), new XAttribute("NameU", "Node" + id),
                    new XAttribute("Type", shape?.Image != null ? "Foreign" : "Shape"),
                    new XElement(V + "XForm",
                        new XElement(V + "PinX", px(r.X + r.Width / 2)), new XElement(V + "PinY", py(r.Y + r.Height / 2)),
                        new XElement(V + "Width", inch(r.Width)), new XElement(V + "Height", inch(r.Height)),
                        new XElement(V + "LocPinX", inch(r.Width / 2)), new XElement(V + "LocPinY", inch(r.Height / 2))),
                    new XElement(V + "Line", new XElement(V + "LineColor", Hex(node.Pen?.CreateGdiPen().Color ?? Color.Black)),
                        new XElement(V + "LinePattern", shape != null && shape.Transparent ? 0 : 1)),
                    new XElement(V + "Fill", new XElement(V + "FillForegnd", Hex(BrushColor(node.Brush, Color.White))),
                        new XElement(V + "FillPattern", shape != null && shape.Transparent ? 0 : 1)),
                    Rectangle(inch(r.Width), inch(r.Height)));
                if (shape != null)
                    element.Add(new XElement(V + "Char", new XAttribute("IX", 0), new XElement(V + "Color", Hex(shape.TextColor))));
                if (shape?.Image != null)
                    using (var stream = new MemoryStream())
                    {
                        shape.Image.Save(stream, ImageFormat.Png);
                        element.Add(new XElement(V + "ForeignData", new XAttribute("ForeignType", "Bitmap"),
                            new XAttribute("CompressionType", "PNG"), Convert.ToBase64String(stream.ToArray())));
                    }
                string text = shape?.Text;
                if (node is TableNode table)
                    text = string.Join("\n", new[] { table.Caption?.Trim() }.Concat(
                        Enumerable.Range(0, table.Rows).Select(row => table[0, row].Text)).Where(t => !string.IsNullOrEmpty(t)));
                if (!string.IsNullOrEmpty(text))
                    element.Add(new XElement(V + "Text", text));
                shapes.Add(element);
            }
            foreach (DiagramLink link in diagram.Links)
            {
                int id = ids[link] = ids.Count + 1;
                PointF[] points = Diagram.LinkPoints(link);
                RectangleF box = link.GetBounds();
                PointF begin = points[0], end = points[points.Length - 1];
                var geom = new XElement(V + "Geom", new XAttribute("IX", 0));
                for (int i = 0; i < points.Length; i++)
                    geom.Add(new XElement(V + (i == 0 ? "MoveTo" : "LineTo"), new XAttribute("IX", i + 1),
                        new XElement(V + "X", inch(points[i].X - box.X)),
                        new XElement(V + "Y", inch(box.Bottom - points[i].Y))));
                bool arrow = link.HeadShape != null && link.HeadShape != ArrowHeads.None;
                shapes.Add(new XElement(V + "Shape", new XAttribute("ID", id), new XAttribute("NameU", "Link" + id), new XAttribute("Type", "Shape"),
                    new XElement(V + "XForm",
                        new XElement(V + "PinX", px(box.X + box.Width / 2)), new XElement(V + "PinY", py(box.Y + box.Height / 2)),
                        new XElement(V + "Width", inch(box.Width)), new XElement(V + "Height", inch(box.Height)),
                        new XElement(V + "LocPinX", inch(box.Width / 2)), new XElement(V + "LocPinY", inch(box.Height / 2))),
                    new XElement(V + "XForm1D",
                        new XElement(V + "BeginX", px(begin.X)), new XElement(V + "BeginY", py(begin.Y)),
                        new XElement(V + "EndX", px(end.X)), new XElement(V + "EndY", py(end.Y))),
                    new XElement(V + "Line", new XElement(V + "LineColor", Hex(link.Pen?.CreateGdiPen().Color ?? Color.Black)),
                        new XElement(V + "LinePattern", 1), new XElement(V + "EndArrow", arrow ? 4 : 0)),
                    geom));
                connects.Add(new XElement(V + "Connect", new XAttribute("FromSheet", id), new XAttribute("FromCell", "BeginX"), new XAttribute("ToSheet", ids[link.Origin])));
                connects.Add(new XElement(V + "Connect", new XAttribute("FromSheet", id), new XAttribute("FromCell", "EndX"), new XAttribute("ToSheet", ids[link.Destination])));
            }
            var document = new XDocument(new XDeclaration("1.0", "utf-8", null),
                new XElement(V + "VisioDocument",
                    new XElement(V + "Pages",
                        new XElement(V + "Page", new XAttribute("ID", 0), new XAttribute("NameU", "Page-1"),
                            new XElement(V + "PageSheet", new XElement(V + "PageProps",
                                new XElement(V + "PageWidth", inch(page.Width)), new XElement(V + "PageHeight", inch(page.Height)))),
                            new XElement(V + "Shapes", shapes),
                            new XElement(V + "Connects", connects)))));
            document.Save(path);
        }

        static XElement Rectangle(string width, string height) =>
            new XElement(V + "Geom", new XAttribute("IX", 0),
                new XElement(V + "MoveTo", new XAttribute("IX", 1), new XElement(V + "X", 0), new XElement(V + "Y", 0)),
                new XElement(V + "LineTo", new XAttribute("IX", 2), new XElement(V + "X", width), new XElement(V + "Y", 0)),
                new XElement(V + "LineTo", new XAttribute("IX", 3), new XElement(V + "X", width), new XElement(V + "Y", height)),
                new XElement(V + "LineTo", new XAttribute("IX", 4), new XElement(V + "X", 0), new XElement(V + "Y", height)),
                new XElement(V + "LineTo", new XAttribute("IX", 5), new XElement(V + "X", 0), new XElement(V + "Y", 0)));

        static Color BrushColor(MindFusion.Drawing.Brush brush, Color fallback)
        {
            if (brush == null) return fallback;
            using (System.Drawing.Brush b = brush.CreateGdiBrush(new RectangleF(0, 0, 1, 1)))
                return (b as System.Drawing.SolidBrush)?.Color ?? fallback;
        }

        static string Hex(Color c) => "#" + c.R.ToString("X2") + c.G.ToString("X2") + c.B.ToString("X2");
    }
}
