// Stand-in for Independentsoft.Office.Word.Drawing (not served): pictures and charts placed in a run, inline
// (wp:inline) or floating (wp:anchor).
using System.Globalization;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using A = DocumentFormat.OpenXml.Drawing;
using C = DocumentFormat.OpenXml.Drawing.Charts;
using Pic = DocumentFormat.OpenXml.Drawing.Pictures;
using WP = DocumentFormat.OpenXml.Drawing.Wordprocessing;

namespace Independentsoft.Office.Word.Drawing
{
    public enum HorizontalRelativePositioning { PageMargin }

    public enum RelativeHorizontalAlignment { Center }

    public enum VerticalRelativePositioning { InnerMargin, Paragraph }

    public class DrawingObjectSize
    {
        public DrawingObjectSize()
        {
            Width = new Unit(0, UnitType.Point);
            Height = new Unit(0, UnitType.Point);
        }

        public DrawingObjectSize(Unit width, Unit height)
        {
            Width = width;
            Height = height;
        }

        internal Unit Width;
        internal Unit Height;
    }

    public class EffectExtent
    {
        internal long Left, Top, Right, Bottom;

        public EffectExtent()
        {
        }

        public EffectExtent(int left, int top, int right, int bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }
    }

    public class SimplePositioningCoordinates
    {
        internal long X, Y;

        public SimplePositioningCoordinates()
        {
        }

        public SimplePositioningCoordinates(int x, int y)
        {
            X = x;
            Y = y;
        }
    }

    public class HorizontalPositioning
    {
        internal RelativeHorizontalAlignment? Alignment;
        internal Unit Offset;

        public HorizontalPositioning()
        {
        }

        public HorizontalPositioning(HorizontalRelativePositioning relativeTo, int offset)
        {
            RelativePositioning = relativeTo;
            Offset = new Unit(offset, UnitType.Point);
        }

        public HorizontalPositioning(HorizontalRelativePositioning relativeTo, Unit offset)
        {
            RelativePositioning = relativeTo;
            Offset = offset;
        }

        public HorizontalPositioning(RelativeHorizontalAlignment alignment)
        {
            Alignment = alignment;
        }

        public HorizontalRelativePositioning RelativePositioning { get; set; }
    }

    public class VerticalPositioning
    {
        internal VerticalRelativePositioning RelativeTo;
        internal Unit Offset;

        public VerticalPositioning()
        {
        }

        public VerticalPositioning(VerticalRelativePositioning relativeTo, Unit offset)
        {
            RelativeTo = relativeTo;
            Offset = offset;
        }
    }

    /// <summary>No text wrapping around a floating drawing.</summary>
    public class WrapNone
    {
    }

    /// <summary>What a drawing shows: a picture (image bytes) or a chart.</summary>
    internal sealed class DrawingContent
    {
        internal byte[] Image;
        internal string FileName;
        internal IChartSource Chart;

        internal A.Graphic ToXml(WordWriter w, uint id, string name, long cx, long cy)
        {
            if (Chart != null)
            {
                ChartPart part = w.Main.AddNewPart<ChartPart>();
                part.ChartSpace = Chart.ToChartSpace();
                if (Chart is Independentsoft.Office.Charts.ChartSpace space && space.ExternalData != null)
                {
                    // The chart's data as an embedded workbook, so that Word can edit the chart.
                    EmbeddedPackagePart embedded = part.AddEmbeddedPackagePart(EmbeddedPackagePartType.Xlsx);
                    using (var data = new System.IO.MemoryStream(space.ExternalData)) embedded.FeedData(data);
                    part.ChartSpace.Append(new C.ExternalData(new C.AutoUpdate { Val = false }) { Id = part.GetIdOfPart(embedded) });
                }
                string chartId = w.Main.GetIdOfPart(part);
                return new A.Graphic(new A.GraphicData(new C.ChartReference { Id = chartId })
                { Uri = "http://schemas.openxmlformats.org/drawingml/2006/chart" });
            }
            string rid = w.AddImage(Image, FileName);
            var pic = new Pic.Picture(
                new Pic.NonVisualPictureProperties(
                    new Pic.NonVisualDrawingProperties { Id = id, Name = FileName ?? name },
                    new Pic.NonVisualPictureDrawingProperties()),
                new Pic.BlipFill(new A.Blip { Embed = rid }, new A.Stretch(new A.FillRectangle())),
                new Pic.ShapeProperties(
                    new A.Transform2D(new A.Offset { X = 0, Y = 0 }, new A.Extents { Cx = cx, Cy = cy }),
                    new A.PresetGeometry(new A.AdjustValueList()) { Preset = A.ShapeTypeValues.Rectangle }));
            return new A.Graphic(new A.GraphicData(pic) { Uri = "http://schemas.openxmlformats.org/drawingml/2006/picture" });
        }
    }

    /// <summary>A drawing in the line of text.</summary>
    public partial class Inline
    {
        internal DrawingContent Content = new DrawingContent();

        public Inline()
        {
        }

        internal Inline(byte[] image, string fileName)
        {
            Content.Image = image;
            Content.FileName = fileName;
        }

        public DrawingObjectSize Size { get; set; } = new DrawingObjectSize();
        public EffectExtent EffectExtent { get; set; }
        public string ID { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }

        internal OpenXmlElement ToXml(WordWriter w)
        {
            long cx = Size.Width.ToEmu(), cy = Size.Height.ToEmu();
            uint id = w.NextDrawingId();
            EffectExtent e = EffectExtent ?? new EffectExtent();
            return new WP.Inline(
                new WP.Extent { Cx = cx, Cy = cy },
                new WP.EffectExtent { LeftEdge = e.Left, TopEdge = e.Top, RightEdge = e.Right, BottomEdge = e.Bottom },
                new WP.DocProperties { Id = id, Name = Name ?? "Picture " + id, Description = Description },
                new WP.NonVisualGraphicFrameDrawingProperties(new A.GraphicFrameLocks { NoChangeAspect = true }),
                Content.ToXml(w, id, Name, cx, cy))
            { DistanceFromTop = 0U, DistanceFromBottom = 0U, DistanceFromLeft = 0U, DistanceFromRight = 0U };
        }
    }

    /// <summary>A floating drawing, positioned against the page, margin or paragraph.</summary>
    public partial class Anchor
    {
        internal DrawingContent Content = new DrawingContent();

        public Anchor()
        {
        }

        public DrawingObjectSize Size { get; set; } = new DrawingObjectSize();
        public string ID { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public bool AllowOverlap { get; set; }
        public bool DisplayBehindText { get; set; }
        public bool LayoutInCell { get; set; }
        public HorizontalPositioning HorizontalPositioning { get; set; }
        public VerticalPositioning VerticalPositioning { get; set; }
        public SimplePositioningCoordinates SimplePositioningCoordinates { get; set; }
        public WrapNone WrapType { get; set; }

        internal OpenXmlElement ToXml(WordWriter w)
        {
            long cx = Size.Width.ToEmu(), cy = Size.Height.ToEmu();
            uint id = w.NextDrawingId();
            SimplePositioningCoordinates simple = SimplePositioningCoordinates ?? new SimplePositioningCoordinates();
            HorizontalPositioning h = HorizontalPositioning ?? new HorizontalPositioning(HorizontalRelativePositioning.PageMargin, 0);
            var hp = new WP.HorizontalPosition { RelativeFrom = WP.HorizontalRelativePositionValues.Margin };
            if (h.Alignment.HasValue) hp.Append(new WP.HorizontalAlignment("center"));
            else hp.Append(new WP.PositionOffset((h.Offset?.ToEmu() ?? 0).ToString(CultureInfo.InvariantCulture)));
            VerticalPositioning v = VerticalPositioning ?? new VerticalPositioning(VerticalRelativePositioning.Paragraph, new Unit(0, UnitType.Point));
            var vp = new WP.VerticalPosition(new WP.PositionOffset((v.Offset?.ToEmu() ?? 0).ToString(CultureInfo.InvariantCulture)))
            {
                RelativeFrom = v.RelativeTo == VerticalRelativePositioning.InnerMargin ? WP.VerticalRelativePositionValues.InsideMargin : WP.VerticalRelativePositionValues.Paragraph
            };
            return new WP.Anchor(
                new WP.SimplePosition { X = simple.X, Y = simple.Y },
                hp,
                vp,
                new WP.Extent { Cx = cx, Cy = cy },
                new WP.EffectExtent { LeftEdge = 0L, TopEdge = 0L, RightEdge = 0L, BottomEdge = 0L },
                new WP.WrapNone(),
                new WP.DocProperties { Id = id, Name = Name ?? "Picture " + id, Description = Description },
                new WP.NonVisualGraphicFrameDrawingProperties(new A.GraphicFrameLocks { NoChangeAspect = true }),
                Content.ToXml(w, id, Name, cx, cy))
            {
                DistanceFromTop = 0U, DistanceFromBottom = 0U, DistanceFromLeft = 0U, DistanceFromRight = 0U,
                SimplePos = false, RelativeHeight = id, BehindDoc = DisplayBehindText, Locked = false,
                LayoutInCell = LayoutInCell, AllowOverlap = AllowOverlap
            };
        }
    }

    /// <summary>Named only in using aliases by the callers.</summary>
    public class Image { }

    /// <summary>Named only in a using alias by the callers.</summary>
    public class Shape { }
}

namespace Independentsoft.Office.Word
{
    using System.Collections.Generic;
    using Independentsoft.Office.Word.Drawing;
    using W = DocumentFormat.OpenXml.Wordprocessing;

    /// <summary>A picture or chart in a run (w:drawing).</summary>
    public class DrawingObject : IRunContent
    {
        internal Inline Inline;
        internal Independentsoft.Office.Word.Drawing.Anchor Anchor;

        public DrawingObject()
        {
        }

        public DrawingObject(Inline inline)
        {
            Inline = inline;
        }

        public DrawingObject(Independentsoft.Office.Word.Drawing.Anchor anchor)
        {
            Anchor = anchor;
        }

        public IList<IContentElement> GetContentElements() => new List<IContentElement>();

        internal OpenXmlElement ToXml(WordWriter w)
        {
            if (Inline != null) return new W.Drawing(Inline.ToXml(w));
            if (Anchor != null) return new W.Drawing(Anchor.ToXml(w));
            return null;
        }
    }
}
