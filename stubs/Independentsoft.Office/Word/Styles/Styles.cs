// Stand-in for Independentsoft.Office.Word.Styles (not served): the styles part: document defaults and styles.
using System.Collections.ObjectModel;
using System.Linq;
using DocumentFormat.OpenXml.Packaging;
using W = DocumentFormat.OpenXml.Wordprocessing;

namespace Independentsoft.Office.Word.Styles
{
    public enum StyleType { Paragraph }

    /// <summary>Paragraph formatting of a style or of the document defaults.</summary>
    public class StyleParagraphProperties
    {
        internal ExtendedBoolean ignoreSpace;

        public Spacing Spacing { get; set; }
        public Indentation Indentation { get; set; }
        public Shading Shading { get; set; }
        public BottomBorder BottomBorder { get; set; }
        public LeftBorder LeftBorder { get; set; }

        /// <summary>No spacing between paragraphs of the same style (w:contextualSpacing).</summary>
        public ExtendedBoolean IgnoreSpace { get => ignoreSpace; set => ignoreSpace = value; }

        internal W.StyleParagraphProperties ToXml()
        {
            var p = new W.StyleParagraphProperties();
            if (LeftBorder != null || BottomBorder != null)
            {
                var b = new W.ParagraphBorders();
                if (LeftBorder != null) b.LeftBorder = LeftBorder.ToXml<W.LeftBorder>();
                if (BottomBorder != null) b.BottomBorder = BottomBorder.ToXml<W.BottomBorder>();
                p.ParagraphBorders = b;
            }
            if (Shading != null) p.Shading = Shading.ToXml();
            if (Spacing != null) p.SpacingBetweenLines = Spacing.ToXml();
            if (Indentation != null) p.Indentation = Indentation.ToXml();
            if (ignoreSpace != ExtendedBoolean.Undefined) p.ContextualSpacing = Xml.Toggle<W.ContextualSpacing>(ignoreSpace);
            return p;
        }
    }

    public class Style
    {
        internal ExtendedBoolean custom, personal, primary;
        internal int? priority;

        public string ID { get; set; }
        public string Name { get; set; }
        public StyleType Type { get; set; }
        public string ParentStyleID { get; set; }
        public ExtendedBoolean IsCustomStyle { get => custom; set => custom = value; }
        public ExtendedBoolean Personal { get => personal; set => personal = value; }
        public ExtendedBoolean Primary { get => primary; set => primary = value; }
        public int UserInterfacePriority { get => priority ?? 0; set => priority = value; }
        public StyleParagraphProperties ParagraphProperties { get; } = new StyleParagraphProperties();
        public RunProperties RunProperties { get; set; } = new RunProperties();

        internal W.Style ToXml(WordWriter w)
        {
            var s = new W.Style { Type = W.StyleValues.Paragraph, StyleId = ID };
            if (custom == ExtendedBoolean.True) s.CustomStyle = true;
            s.Append(new W.StyleName { Val = Name ?? ID });
            if (ParentStyleID != null) s.Append(new W.BasedOn { Val = ParentStyleID });
            if (priority.HasValue) s.Append(new W.UIPriority { Val = priority.Value });
            if (primary == ExtendedBoolean.True) s.Append(new W.PrimaryStyle());
            if (personal == ExtendedBoolean.True) s.Append(new W.Personal());
            W.StyleParagraphProperties p = ParagraphProperties.ToXml();
            if (p.HasChildren) s.Append(p);
            if (RunProperties != null)
            {
                var r = new W.StyleRunProperties(RunProperties.ToXml(w).ChildElements.Select(c => c.CloneNode(true)));
                if (r.HasChildren) s.Append(r);
            }
            return s;
        }
    }

    public class StyleCollection : Collection<Style>
    {
    }

    /// <summary>Default paragraph spacing of the document.</summary>
    public class DefaultParagraphProperties
    {
        public Spacing Spacing { get; set; }
    }

    /// <summary>Default paragraph and character formatting of the document (w:docDefaults).</summary>
    public class DefaultProperties
    {
        public DefaultParagraphProperties ParagraphProperties { get; } = new DefaultParagraphProperties();
        public RunProperties RunProperties { get; } = new RunProperties();
    }

    public class StyleDefinitions
    {
        internal W.Styles Original;
        internal OpenXmlPart Source;

        public DefaultProperties DefaultProperties { get; } = new DefaultProperties();
        public StyleCollection Styles { get; } = new StyleCollection();

        internal W.Styles ToXml(WordWriter w)
        {
            var s = Original != null ? w.CloneFrom(Original, Source) : new W.Styles();
            W.RunProperties r = DefaultProperties.RunProperties.ToXml(w);
            W.Spacing dummy = null;
            if (r.HasChildren || DefaultProperties.ParagraphProperties.Spacing != null)
            {
                W.DocDefaults d = s.DocDefaults ?? new W.DocDefaults();
                if (r.HasChildren)
                    d.RunPropertiesDefault = new W.RunPropertiesDefault(new W.RunPropertiesBaseStyle(r.ChildElements.Select(c => c.CloneNode(true))));
                if (DefaultProperties.ParagraphProperties.Spacing != null)
                    d.ParagraphPropertiesDefault = new W.ParagraphPropertiesDefault(
                        new W.ParagraphPropertiesBaseStyle(DefaultProperties.ParagraphProperties.Spacing.ToXml()));
                if (s.DocDefaults == null) s.PrependChild(d);
            }
            foreach (Style style in Styles)
            {
                foreach (W.Style old in s.Elements<W.Style>().Where(x => x.StyleId == style.ID).ToList()) old.Remove();
                s.Append(style.ToXml(w));
            }
            return s;
        }
    }
}
