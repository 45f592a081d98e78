// Stand-in for Independentsoft.Office.Word (not served): walking the model, and the elements of an opened
// document that the model does not know (kept as they were and written back).
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using W = DocumentFormat.OpenXml.Wordprocessing;

namespace Independentsoft.Office.Word
{
    internal static class Tree
    {
        /// <summary>The given elements and everything inside them, depth first.</summary>
        internal static IList<IContentElement> Flatten(IEnumerable<IContentElement> items)
        {
            var list = new List<IContentElement>();
            foreach (IContentElement e in items)
            {
                if (e == null) continue;
                list.Add(e);
                list.AddRange(e.GetContentElements());
            }
            return list;
        }

        internal static IList<IContentElement> Flatten<T>(IEnumerable<T> items) where T : IContentElement
            => Flatten(items.Cast<IContentElement>());

        internal static OpenXmlElement RunContentXml(IRunContent c, WordWriter w)
        {
            switch (c)
            {
                case Text t: return t.ToXml();
                case Break b: return b.ToXml();
                case Tab _: return new W.TabChar();
                case Symbol s: return s.ToXml();
                case ComplexField f: return f.ToXml();
                case FieldCode f: return f.ToXml();
                case DrawingObject d: return d.ToXml(w);
                case VmlObject v: return v.ToXml(w);
                case RawElement r: return r.ToXml(w);
                default: return null;
            }
        }

        /// <summary>Writes block content (paragraphs, tables, bookmarks, content controls, kept elements).</summary>
        internal static IEnumerable<OpenXmlElement> BlocksXml(IEnumerable<IBlockElement> blocks, WordWriter w)
        {
            foreach (IBlockElement b in blocks)
            {
                switch (b)
                {
                    case Paragraph p: yield return p.ToXml(w); break;
                    case Tables.Table t: yield return t.ToXml(w); break;
                    case WordTable wt: yield return ((Tables.Table)wt).ToXml(w); break;
                    case BookmarkStart s: yield return s.ToXml(); break;
                    case BookmarkEnd e: yield return e.ToXml(); break;
                    case CustomMarkup.StructuredDocumentTag sdt: yield return sdt.ToXml(w); break;
                    case RawElement r: yield return r.ToXml(w); break;
                }
            }
        }

        /// <summary>Paragraphs of a block list, including those inside tables.</summary>
        internal static IEnumerable<Paragraph> Paragraphs(IEnumerable<IContentElement> elements)
            => elements.SelectMany(e => new[] { e }.Concat(e.GetContentElements())).OfType<Paragraph>();
    }

    /// <summary>
    /// An element of an opened document that the model has no class for (a drawing, a content control, a
    /// field, ...). It is written back as it was; the text boxes inside it are read into the model, so their
    /// text can be found and changed, and VML rectangles inside it can be recoloured.
    /// </summary>
    internal sealed class RawElement : IBlockElement, IRunContent
    {
        private readonly OpenXmlElement element;
        private readonly OpenXmlPart source;
        private readonly List<KeyValuePair<int, List<IBlockElement>>> boxes = new List<KeyValuePair<int, List<IBlockElement>>>();
        private readonly List<IContentElement> shapes = new List<IContentElement>();

        internal RawElement(OpenXmlElement element, OpenXmlPart source)
        {
            this.element = element.CloneNode(true);
            this.source = source;
            var found = new List<KeyValuePair<OpenXmlElement, List<IBlockElement>>>();
            foreach (OpenXmlElement box in this.element.Descendants().Where(IsBox).ToList())
            {
                if (box.Ancestors().Any(IsBox)) continue;
                found.Add(new KeyValuePair<OpenXmlElement, List<IBlockElement>>(box, WordReader.ReadBlocks(box, source)));
                box.RemoveAllChildren();
            }
            List<OpenXmlElement> all = this.element.Descendants().ToList();
            foreach (var f in found) boxes.Add(new KeyValuePair<int, List<IBlockElement>>(all.IndexOf(f.Key), f.Value));
            foreach (OpenXmlElement rect in all.Where(d => d.LocalName == "rect" && d.NamespaceUri == "urn:schemas-microsoft-com:vml"))
                shapes.Add(new Vml.Rectangle(rect));
        }

        /// <summary>Cell properties read as a block (they are kept on the cell instead).</summary>
        internal bool IsProperties => element is W.TableCellProperties;

        private static bool IsBox(OpenXmlElement e) => e is W.TextBoxContent || e is W.SdtContentBlock;

        public IList<IContentElement> GetContentElements()
        {
            var list = new List<IContentElement>(shapes);
            foreach (var box in boxes) list.AddRange(Tree.Flatten(box.Value));
            return list;
        }

        internal OpenXmlElement ToXml(WordWriter w)
        {
            OpenXmlElement copy = w.CloneFrom(element, source);
            List<OpenXmlElement> all = copy.Descendants().ToList();
            foreach (var box in boxes)
                foreach (OpenXmlElement e in Tree.BlocksXml(box.Value, w)) all[box.Key].Append(e);
            return copy;
        }

        public override string ToString() => element.InnerText;
    }

    /// <summary>A picture of an opened document (an image part); a new Buffer replaces it when written.</summary>
    internal sealed class LoadedPicture : IPicture
    {
        private static readonly ConditionalWeakTable<ImagePart, LoadedPicture> Registry = new ConditionalWeakTable<ImagePart, LoadedPicture>();
        private readonly ImagePart part;
        private byte[] buffer;

        private LoadedPicture(ImagePart part)
        {
            this.part = part;
        }

        internal static LoadedPicture For(ImagePart part) => Registry.GetValue(part, p => new LoadedPicture(p));

        public byte[] Buffer
        {
            get
            {
                if (buffer == null)
                {
                    using (Stream s = part.GetStream(FileMode.Open, FileAccess.Read))
                    using (var ms = new MemoryStream())
                    {
                        s.CopyTo(ms);
                        buffer = ms.ToArray();
                    }
                }
                return buffer;
            }
            set => buffer = value;
        }

        internal static byte[] BytesOf(ImagePart part) => For(part).Buffer;
    }
}
