// Stand-in for Independentsoft.Office.Drawing (not served): DrawingML positions, sizes, geometry, fills and
// outlines that slides, spreadsheet drawings and Word drawings share. Lengths are kept in EMUs (914400 an inch).
using System;

namespace Independentsoft.Office.Drawing
{
    internal static class Emu
    {
        /// <summary>A length in English Metric Units.</summary>
        internal static long Of(Unit unit)
        {
            if (unit == null) return 0;
            double factor;
            switch (unit.Type)
            {
                case UnitType.Pixel: factor = 9525; break;
                case UnitType.Millimeter: factor = 36000; break;
                case UnitType.Centimeter: factor = 360000; break;
                case UnitType.Inch: factor = 914400; break;
                default: factor = 12700; break;
            }
            return (long)Math.Round(unit.Value * factor);
        }
    }

    /// <summary>Position of a shape (a:off).</summary>
    public class Offset
    {
        public Offset(int x, int y)
        {
            X = x;
            Y = y;
        }

        public Offset(Unit x, Unit y)
        {
            X = Emu.Of(x);
            Y = Emu.Of(y);
        }

        internal long X { get; }

        internal long Y { get; }
    }

    /// <summary>Size of a shape (a:ext).</summary>
    public class Extents
    {
        public Extents(int width, int height)
        {
            Width = width;
            Height = height;
        }

        public Extents(Unit width, Unit height)
        {
            Width = Emu.Of(width);
            Height = Emu.Of(height);
        }

        internal long Width { get; }

        internal long Height { get; }
    }

    /// <summary>Position and size of a shape (a:xfrm).</summary>
    public class Transform2D
    {
        public Transform2D()
        {
        }

        public Transform2D(Offset offset, Extents extents)
        {
            Offset = offset;
            Extents = extents;
        }

        public Offset Offset { get; set; }

        public Extents Extents { get; set; }
    }

    /// <summary>Transform of a group shape (a:xfrm with child offset and size); the groups are not moved.</summary>
    public class TransformGroup2D
    {
    }

    public enum ShapeType
    {
        Rectangle
    }

    /// <summary>A preset shape outline (a:prstGeom).</summary>
    public class PresetGeometry
    {
        public PresetGeometry(ShapeType shapeType)
        {
            ShapeType = shapeType;
        }

        internal ShapeType ShapeType { get; }
    }

    /// <summary>The part of the image that fills the shape, in percent inset from each edge (a:fillRect).</summary>
    public class FillRectangle
    {
        public int LeftOffset { get; set; }

        public int TopOffset { get; set; }

        public int RightOffset { get; set; }

        public int BottomOffset { get; set; }
    }

    /// <summary>The image is stretched over the shape (a:stretch).</summary>
    public class Stretch
    {
        public FillRectangle FillRectangle { get; set; }
    }

    /// <summary>Locks of a picture (a:picLocks).</summary>
    public class PictureLocking
    {
        public bool DisallowAspectRatioChange { get; set; }
    }

    public enum CompoundLineType
    {
        Single
    }

    public enum PresetLineDash
    {
        Solid,
        Dash
    }

    /// <summary>The line round a shape (a:ln).</summary>
    public class Outline
    {
        public Unit LineWidth { get; set; }

        public SolidFill SolidFill { get; set; }

        public CompoundLineType CompoundLineType { get; set; }

        public PresetLineDash PresetLineDash { get; set; }
    }

    /// <summary>Position, size, outline and geometry of a picture or shape (p:spPr / xdr:spPr).</summary>
    public class ShapeProperties
    {
        internal ShapeProperties()
        {
        }

        public Transform2D Transform2D { get; set; }

        public PresetGeometry PresetGeometry { get; set; }

        public Outline Outline { get; set; }
    }

    /// <summary>A picture (p:pic / xdr:pic / pic:pic) with its image bytes; the file name's extension gives the type.
    /// A picture without image bytes is left out of a slide or sheet.</summary>
    public class Picture : IPictureSource
    {
        public Picture()
        {
        }

        public Picture(string fileName, byte[] imageData)
        {
            FileName = fileName;
            ImageData = imageData;
        }

        public string ID { get; set; }

        public string Name { get; set; }

        public PictureLocking Locking { get; set; }

        public Stretch Stretch { get; set; }

        public ShapeProperties ShapeProperties { get; } = new ShapeProperties();

        internal string FileName { get; }

        internal byte[] ImageData { get; }

        string IPictureSource.FileName => FileName;

        byte[] IPictureSource.ImageData => ImageData;
    }

    /// <summary>Named only in a using alias by the callers.</summary>
    public class Point
    {
    }

    /// <summary>Named only in a using alias by the callers.</summary>
    public class RectangleShape
    {
    }
}
