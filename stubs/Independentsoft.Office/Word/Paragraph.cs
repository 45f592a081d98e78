// Stand-in for Independentsoft.Office.Word (not served): paragraphs, hyperlinks and bookmarks (w:p,
// w:hyperlink, w:bookmarkStart/End) and the block interfaces of the body.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using Independentsoft.Office.Word.Numbering;
using Independentsoft.Office.Word.Sections;
using W = DocumentFormat.OpenXml.Wordprocessing;

namespace Independentsoft.Office.Word
{
    /// <summary>Content of a body, cell, header or footer.</summary>
    public interface IBlockContent : IContentElement
    {
    }

    /// <summary>A block that can be added to a body, cell, header or footer: a paragraph, a table, a bookmark, ...</summary>
    public interface IBlockElement : IBlockContent
    {
    }

    /// <summary>Content of the document body.</summary>
    public interface IDocumentContent : IBlockElement
    {
    }

    /// <summary>An ordered list of document elements.</summary>
    public class ContentCollection<T> : Collection<T>
    {
    }

    /// <summary>Paragraph mark formatting (w:pPr/w:rPr).</summary>
    public class ParagraphMarkRunProperties
    {
        internal int? size;

        public int FontSize { get => size ?? 0; set => size = value; }
    }

    /// <summary>Tab stops of a paragraph.</summary>
    public class TabStopCollection : Collection<Tab>
    {
    }

    public class Paragraph : IBlockElement, IDocumentContent
    {
        internal HorizontalAlignmentType? align;
        internal VerticalTextAlignment? textAlign;
        internal ExtendedBoolean keepNext, keepLines, wordWrap, mirror, adjustRight, pageBreakBefore;
        internal W.ParagraphProperties Original;
        internal OpenXmlPart Source;

        private ContentCollection<IContentElement> content = new ContentCollection<IContentElement>();
        private TabStopCollection tabs = new TabStopCollection();
        private ParagraphMarkRunProperties mark = new ParagraphMarkRunProperties();

        public ContentCollection<IContentElement> Content => content;
        public HorizontalAlignmentType HorizontalTextAlignment { get => align ?? HorizontalAlignmentType.Left; set => align = value; }
        public VerticalTextAlignment VerticalTextAlignment { get => textAlign ?? VerticalTextAlignment.Top; set => textAlign = value; }
        public Spacing Spacing { get; set; }
        public Indentation Indentation { get; set; }
        public Shading Shading { get; set; }
        public BottomBorder BottomBorder { get; set; }
        public NumberingReference NumberingReference { get; set; }
        public ParagraphMarkRunProperties ParagraphMarkRunProperties => mark;
        public TabStopCollection Tabs => tabs;
        public string StyleName { get; set; }
        public ExtendedBoolean KeepNext { get => keepNext; set => keepNext = value; }
        public ExtendedBoolean KeepLines { get => keepLines; set => keepLines = value; }
        public ExtendedBoolean WordWrap { get => wordWrap; set => wordWrap = value; }
        public ExtendedBoolean MirrorIndents { get => mirror; set => mirror = value; }
        public ExtendedBoolean AdjustRightIndent { get => adjustRight; set => adjustRight = value; }
        public ExtendedBoolean PageBreakBefore { get => pageBreakBefore; set => pageBreakBefore = value; }

        /// <summary>A section that ends with this paragraph (a section break).</summary>
        public Section Section { get; set; }

        public void Add(IContentElement content)
        {
            Content.Add(content);
        }

        public Paragraph Clone()
        {
            var p = (Paragraph)MemberwiseClone();
            p.content = new ContentCollection<IContentElement>();
            foreach (IContentElement c in content) p.content.Add(c is Run r ? r.CloneRun() : c);
            p.tabs = new TabStopCollection();
            foreach (Tab t in tabs) p.tabs.Add(t);
            p.mark = new ParagraphMarkRunProperties { size = mark.size };
            p.Spacing = Spacing?.Copy();
            p.Indentation = Indentation?.Copy();
            p.Shading = Shading?.Clone();
            return p;
        }

        public IList<IContentElement> GetContentElements() => Tree.Flatten(Content);

        /// <summary>The paragraph's markup with its properties and content, so that an empty paragraph, a page break and
        /// a paragraph holding only a picture give different strings (callers compare it to spot empty paragraphs).</summary>
        public override string ToString()
        {
            if (scratch == null)
                scratch = WordprocessingDocument.Create(new System.IO.MemoryStream(), DocumentFormat.OpenXml.WordprocessingDocumentType.Document);
            MainDocumentPart main = scratch.MainDocumentPart ?? scratch.AddMainDocumentPart();
            try
            {
                return ToXml(new WordWriter(null, main)).OuterXml;
            }
            finally
            {
                // Pictures and links written for the markup are dropped again.
                foreach (IdPartPair part in main.Parts.ToList()) main.DeletePart(part.OpenXmlPart);
                foreach (HyperlinkRelationship link in main.HyperlinkRelationships.ToList()) main.DeleteReferenceRelationship(link);
            }
        }

        [System.ThreadStatic] private static WordprocessingDocument scratch;

        internal W.Paragraph ToXml(WordWriter w)
        {
            var p = new W.Paragraph();
            var pPr = Original != null ? w.CloneFrom(Original, Source) : new W.ParagraphProperties();
            if (!string.IsNullOrEmpty(StyleName)) pPr.ParagraphStyleId = new W.ParagraphStyleId { Val = StyleName };
            if (keepNext != ExtendedBoolean.Undefined) pPr.KeepNext = Xml.Toggle<W.KeepNext>(keepNext);
            if (keepLines != ExtendedBoolean.Undefined) pPr.KeepLines = Xml.Toggle<W.KeepLines>(keepLines);
            if (pageBreakBefore != ExtendedBoolean.Undefined) pPr.PageBreakBefore = Xml.Toggle<W.PageBreakBefore>(pageBreakBefore);
            if (NumberingReference != null) pPr.NumberingProperties = NumberingReference.ToXml();
            if (BottomBorder != null) pPr.ParagraphBorders = new W.ParagraphBorders(BottomBorder.ToXml<W.BottomBorder>());
            if (Shading != null) pPr.Shading = Shading.ToXml();
            if (Tabs.Count > 0) pPr.Tabs = new W.Tabs(Tabs.Select(t => t.ToStop()));
            if (wordWrap != ExtendedBoolean.Undefined) pPr.WordWrap = Xml.Toggle<W.WordWrap>(wordWrap);
            if (adjustRight != ExtendedBoolean.Undefined) pPr.AdjustRightIndent = Xml.Toggle<W.AdjustRightIndent>(adjustRight);
            if (Spacing != null) pPr.SpacingBetweenLines = Spacing.ToXml();
            if (Indentation != null) pPr.Indentation = Indentation.ToXml();
            if (mirror != ExtendedBoolean.Undefined) pPr.MirrorIndents = Xml.Toggle<W.MirrorIndents>(mirror);
            if (align.HasValue) pPr.Justification = new W.Justification { Val = Justification(align.Value) };
            if (textAlign.HasValue)
                pPr.TextAlignment = new W.TextAlignment
                {
                    Val = textAlign == VerticalTextAlignment.Center ? W.VerticalTextAlignmentValues.Center
                        : textAlign == VerticalTextAlignment.Bottom ? W.VerticalTextAlignmentValues.Bottom : W.VerticalTextAlignmentValues.Top
                };
            if (ParagraphMarkRunProperties.size.HasValue)
                pPr.ParagraphMarkRunProperties = new W.ParagraphMarkRunProperties(new W.FontSize { Val = ParagraphMarkRunProperties.size.Value.ToString(CultureInfo.InvariantCulture) });
            if (Section != null) pPr.SectionProperties = Section.ToXml(w, null);
            if (pPr.HasChildren) p.Append(pPr);
            foreach (IContentElement c in Content)
            {
                switch (c)
                {
                    case Run r: p.Append(r.ToXml(w)); break;
                    case Hyperlink h: p.Append(h.ToXml(w)); break;
                    case Fields.SimpleField f: p.Append(f.ToXml(w)); break;
                    case BookmarkStart b: p.Append(b.ToXml()); break;
                    case BookmarkEnd b: p.Append(b.ToXml()); break;
                    case RawElement raw: p.Append(raw.ToXml(w)); break;
                    case IRunContent rc:
                        var run = new Run();
                        run.Add(rc);
                        p.Append(run.ToXml(w));
                        break;
                }
            }
            return p;
        }

        internal static W.JustificationValues Justification(HorizontalAlignmentType a)
        {
            switch (a)
            {
                case HorizontalAlignmentType.Center: return W.JustificationValues.Center;
                case HorizontalAlignmentType.Right: return W.JustificationValues.Right;
                case HorizontalAlignmentType.Justify: return W.JustificationValues.Both;
                default: return W.JustificationValues.Left;
            }
        }
    }

    /// <summary>A link to a web address (Target) or to a bookmark of the document (Anchor).</summary>
    public class Hyperlink : IContentElement
    {
        internal ExtendedBoolean history;

        public ContentCollection<Run> Content { get; } = new ContentCollection<Run>();
        public string Anchor { get; set; }
        public string Target { get; set; }
        public string ToolTip { get; set; }
        public ExtendedBoolean History { get => history; set => history = value; }

        public void Add(Run run)
        {
            Content.Add(run);
        }

        public IList<IContentElement> GetContentElements() => Tree.Flatten(Content);

        internal W.Hyperlink ToXml(WordWriter w)
        {
            var h = new W.Hyperlink();
            if (!string.IsNullOrEmpty(Target)) h.Id = w.AddHyperlink(Target);
            if (!string.IsNullOrEmpty(Anchor)) h.Anchor = Anchor;
            if (!string.IsNullOrEmpty(ToolTip)) h.Tooltip = ToolTip;
            if (history != ExtendedBoolean.Undefined) h.History = history == ExtendedBoolean.True;
            foreach (Run r in Content) h.Append(r.ToXml(w));
            return h;
        }
    }

    public class BookmarkStart : IBlockElement
    {
        public long ID { get; set; }
        public string Name { get; set; }

        public IList<IContentElement> GetContentElements() => new List<IContentElement>();

        internal W.BookmarkStart ToXml() => new W.BookmarkStart { Id = ID.ToString(CultureInfo.InvariantCulture), Name = Name };
    }

    public class BookmarkEnd : IBlockElement
    {
        public long ID { get; set; }

        public IList<IContentElement> GetContentElements() => new List<IContentElement>();

        internal W.BookmarkEnd ToXml() => new W.BookmarkEnd { Id = ID.ToString(CultureInfo.InvariantCulture) };
    }
}
