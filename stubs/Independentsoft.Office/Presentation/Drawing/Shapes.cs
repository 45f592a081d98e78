// Stand-in for Independentsoft.Office.Presentation.Drawing (not served): the shapes of a slide's shape tree
// (p:grpSp, p:sp, p:graphicFrame); Presentation.Save writes them.
using System.Collections.ObjectModel;
using Independentsoft.Office.Drawing;

namespace Independentsoft.Office.Presentation.Drawing
{
    /// <summary>Group shape properties (p:grpSpPr).</summary>
    public class GroupShapeProperties
    {
        internal GroupShapeProperties()
        {
        }

        public TransformGroup2D TransformGroup2D { get; set; }
    }

    /// <summary>A group of shapes; a slide's shape tree is one (p:spTree / p:grpSp). Elements holds shapes,
    /// pictures, graphic frames and groups.</summary>
    public class GroupShape
    {
        public string ID { get; set; }

        public string Name { get; set; }

        public GroupShapeProperties ShapeProperties { get; } = new GroupShapeProperties();

        public Collection<object> Elements { get; } = new Collection<object>();
    }

    /// <summary>A shape with text (p:sp).</summary>
    public class Shape
    {
        public string ID { get; set; }

        public string Name { get; set; }

        public Word.ShapeLocking Locking { get; set; }

        public Placeholder Placeholder { get; set; }

        public Independentsoft.Office.Drawing.ShapeProperties ShapeProperties { get; } = new Independentsoft.Office.Drawing.ShapeProperties();

        public Word.ShapeTextBody TextBody { get; set; }
    }

    /// <summary>Marks a shape as a placeholder (p:ph).</summary>
    public class Placeholder
    {
        public Placeholder()
        {
            Index = -1;
        }

        public Placeholder(Word.PlaceholderType type) : this()
        {
            Type = type;
        }

        public Word.PlaceholderType Type { get; set; }

        /// <summary>Placeholder index (idx); a negative index is left out.</summary>
        public int Index { get; set; }
    }

    /// <summary>A frame holding a table (p:graphicFrame).</summary>
    public class GraphicFrame
    {
        public string ID { get; set; }

        public string Name { get; set; }

        public Independentsoft.Office.Drawing.Transform2D Transform2D { get; set; }

        public Independentsoft.Office.Drawing.Tables.Table GraphicObject { get; set; }
    }

    /// <summary>A picture on a slide (p:pic); the slide writes it like any DrawingML picture.</summary>
    public class Picture : Independentsoft.Office.Drawing.Picture
    {
        public Picture()
        {
        }

        public Picture(string fileName, byte[] imageData) : base(fileName, imageData)
        {
        }
    }

    /// <summary>Position and size of a slide's graphic frame (p:xfrm).</summary>
    public class Transform2D : Independentsoft.Office.Drawing.Transform2D
    {
        public Transform2D()
        {
        }

        public Transform2D(Offset offset, Extents extents) : base(offset, extents)
        {
        }
    }
}
