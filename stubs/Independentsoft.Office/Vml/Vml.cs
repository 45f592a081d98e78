// Stand-in for Independentsoft.Office.Vml (not served): VML shapes, text boxes and rectangles of Word documents.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using DocumentFormat.OpenXml;
using Independentsoft.Office.Word;
using V = DocumentFormat.OpenXml.Vml;
using W = DocumentFormat.OpenXml.Wordprocessing;

namespace Independentsoft.Office.Vml
{
    public enum Position { Absolute }

    /// <summary>CSS-like style of a VML shape.</summary>
    public class ShapeStyle
    {
        internal Position? position;

        public Position Position { get => position ?? Position.Absolute; set => position = value; }
        public string Width { get; set; }
        public string Height { get; set; }
        public string LeftMargin { get; set; }
        public string RightMargin { get; set; }

        public override string ToString()
        {
            var parts = new List<string>();
            if (position.HasValue) parts.Add("position:absolute");
            if (LeftMargin != null) parts.Add("margin-left:" + LeftMargin);
            if (RightMargin != null) parts.Add("margin-right:" + RightMargin);
            if (Width != null) parts.Add("width:" + Width);
            if (Height != null) parts.Add("height:" + Height);
            return string.Join(";", parts);
        }
    }

    public class TextBox : IContentElement
    {
        public ContentCollection<IBlockElement> Content { get; } = new ContentCollection<IBlockElement>();

        public IList<IContentElement> GetContentElements() => Tree.Flatten(Content);

        internal V.TextBox ToXml(WordWriter w)
        {
            var box = new W.TextBoxContent(Tree.BlocksXml(Content, w));
            if (!box.HasChildren) box.Append(new W.Paragraph());
            return new V.TextBox(box);
        }
    }

    public class Shape : IContentElement
    {
        public Shape()
        {
        }

        public Shape(ShapeStyle style)
        {
            Style = style;
        }

        internal ShapeStyle Style;

        public Collection<TextBox> Content { get; } = new Collection<TextBox>();

        public IList<IContentElement> GetContentElements() => Tree.Flatten(Content);

        internal V.Shape ToXml(WordWriter w)
        {
            var s = new V.Shape { Id = "_x0000_s" + (1024 + w.NextDrawingId()), Type = "#_x0000_t202" };
            if (Style != null) s.Style = Style.ToString();
            foreach (TextBox b in Content) s.Append(b.ToXml(w));
            return s;
        }
    }

    /// <summary>A VML rectangle of an opened document; its fill colour can be changed.</summary>
    public class Rectangle : IContentElement
    {
        private readonly OpenXmlElement element;

        internal Rectangle(OpenXmlElement element)
        {
            this.element = element;
        }

        public Rectangle()
        {
            element = new V.Rectangle();
        }

        public string FillColor
        {
            get => element.GetAttributes().FirstOrDefault(a => a.LocalName == "fillcolor" && a.NamespaceUri == "").Value;
            set => element.SetAttribute(new OpenXmlAttribute("", "fillcolor", "", value));
        }

        public IList<IContentElement> GetContentElements() => new List<IContentElement>();
    }
}
