// Stand-in for Independentsoft.Office.Word (not served): the Word document: body, sections, headers and footers,
// styles, numbering and settings; saved as a WordprocessingML package through DocumentFormat.OpenXml, and opened
// from one (the parts and elements the model does not know are kept and written back).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using Independentsoft.Office.Word.Numbering;
using Independentsoft.Office.Word.Sections;
using Independentsoft.Office.Word.Styles;
using Independentsoft.Office.Word.Tables;
using W = DocumentFormat.OpenXml.Wordprocessing;

namespace Independentsoft.Office.Word
{
    /// <summary>A Word-processing document.</summary>
    public abstract class OfficeDocument : Independentsoft.Office.OfficeDocument
    {
    }

    public class ProofState
    {
        public ProofStateType SpellCheckingState { get; set; }
        public ProofStateType GrammaticalCheckingState { get; set; }
    }

    /// <summary>Document settings (the settings part).</summary>
    public class DocumentSettings
    {
        internal ExtendedBoolean hideSpelling, hideGrammar;
        internal W.Settings Original;
        internal OpenXmlPart Source;

        public ProofState ProofState { get; set; }
        public ExtendedBoolean HideSpellingErrors { get => hideSpelling; set => hideSpelling = value; }
        public ExtendedBoolean HideGrammaticalErrors { get => hideGrammar; set => hideGrammar = value; }

        internal W.Settings ToXml(WordWriter w)
        {
            var s = Original != null ? w.CloneFrom(Original, Source) : new W.Settings();
            if (hideSpelling != ExtendedBoolean.Undefined) Set(s, Xml.Toggle<W.HideSpellingErrors>(hideSpelling));
            if (hideGrammar != ExtendedBoolean.Undefined) Set(s, Xml.Toggle<W.HideGrammaticalErrors>(hideGrammar));
            if (ProofState != null)
                Set(s, new W.ProofState
                {
                    Spelling = ProofState.SpellCheckingState == ProofStateType.Clean ? W.ProofingStateValues.Clean : W.ProofingStateValues.Dirty,
                    Grammar = ProofState.GrammaticalCheckingState == ProofStateType.Clean ? W.ProofingStateValues.Clean : W.ProofingStateValues.Dirty
                });
            if (s.GetFirstChild<W.Compatibility>() == null && Original == null)
                s.Append(new W.Compatibility(new W.CompatibilitySetting
                {
                    Name = W.CompatSettingNameValues.CompatibilityMode, Uri = "http://schemas.microsoft.com/office/word", Val = "15"
                }));
            return s;
        }

        private static void Set<T>(W.Settings s, T e) where T : OpenXmlElement
        {
            T old = s.GetFirstChild<T>();
            if (old != null) s.ReplaceChild(e, old);
            else
            {
                // Keep the schema order: these come before the compatibility and later settings.
                OpenXmlElement after = s.ChildElements.FirstOrDefault(c => c is W.DefaultTabStop || c is W.CharacterSpacingControl || c is W.Compatibility);
                if (after != null) s.InsertBefore(e, after); else s.Append(e);
            }
        }
    }

    /// <summary>The body of a document: its blocks, its last section, and the headers and footers of that section.</summary>
    public class DocumentBody : IContentElement
    {
        internal ExtendedBoolean firstPage;

        public ContentCollection<IBlockElement> Content { get; } = new ContentCollection<IBlockElement>();
        public Section Section { get; set; } = new Section();
        public Header Header { get; set; }
        public Footer Footer { get; set; }
        public Header FirstPageHeader { get; set; }
        public Footer FirstPageFooter { get; set; }

        /// <summary>The first page has its own header and footer.</summary>
        public ExtendedBoolean FirstPageHeadersAndFooters { get => firstPage; set => firstPage = value; }

        public void Add(IBlockElement block)
        {
            Content.Add(block);
        }

        public IList<IContentElement> GetContentElements() => Tree.Flatten(Content);
    }

    public class WordDocument : OfficeDocument
    {
        internal WordprocessingDocument Package;
        private string pages;

        public WordDocument()
        {
        }

        public WordDocument(string path) : this(File.ReadAllBytes(path))
        {
        }

        public WordDocument(Stream stream) : this(ReadAll(stream))
        {
        }

        public WordDocument(MemoryStream stream) : this((Stream)stream)
        {
        }

        private WordDocument(byte[] data)
        {
            var ms = new MemoryStream();
            ms.Write(data, 0, data.Length);
            ms.Position = 0;
            Package = WordprocessingDocument.Open(ms, false);
            WordReader.Load(this, Package);
            pages = Package.ExtendedFilePropertiesPart?.Properties?.Pages?.Text;
        }

        public DocumentBody Body { get; } = new DocumentBody();
        public StyleDefinitions StyleDefinitions { get; set; } = new StyleDefinitions();
        public NumberingDefinitions NumberingDefinitions { get; set; }
        public DocumentSettings Settings { get; } = new DocumentSettings();

        /// <summary>The theme of an opened document (copied when assigned to another document).</summary>
        public object Theme { get; set; }

        /// <summary>Application properties of an opened document (docProps/app.xml), copied with it.</summary>
        public object PresentationFormat { get; set; }
        public object PartTitles { get; set; }
        public object HeadingPairs { get; set; }
        public object HyperlinkList { get; set; }
        public object EnableScaling { get; set; }

        /// <summary>
        /// Pages as the application that saved an opened document counted them; for a document built here, the pages
        /// that its page breaks and section breaks start.
        /// </summary>
        public int PageCount
        {
            get
            {
                if (int.TryParse(pages, out int n) && n > 0) return n;
                IList<IContentElement> all = Body.GetContentElements();
                return 1 + all.OfType<Break>().Count(b => b.Type == BreakType.Page)
                         + all.OfType<Paragraph>().Count(p => p.Section != null || p.PageBreakBefore == ExtendedBoolean.True);
            }
        }

        public IList<IContentElement> GetContentElements()
        {
            var list = new List<IContentElement>();
            foreach (IContentElement e in new IContentElement[] { Body.Header, Body.FirstPageHeader }.Where(x => x != null))
                list.AddRange(e.GetContentElements());
            list.AddRange(Body.GetContentElements());
            foreach (IContentElement e in new IContentElement[] { Body.Footer, Body.FirstPageFooter }.Where(x => x != null))
                list.AddRange(e.GetContentElements());
            return list;
        }

        public IList<Paragraph> GetParagraphs() => Body.GetContentElements().OfType<Paragraph>().ToList();

        public IList<Run> GetRuns() => Body.GetContentElements().OfType<Run>().ToList();

        public Table[] GetTables() => Body.GetContentElements().OfType<Table>().ToArray();

        /// <summary>The pictures of the document as opened, in the order of the package's image parts.</summary>
        public IPicture[] GetPictures()
        {
            if (Package == null) return new IPicture[0];
            MainDocumentPart main = Package.MainDocumentPart;
            var parts = new List<ImagePart>();
            // Pictures in the order the document shows them, then any the body does not reference.
            foreach (OpenXmlElement e in main.Document.Descendants())
                foreach (OpenXmlAttribute a in e.GetAttributes())
                    if (a.NamespaceUri == WordWriter.RelNs && main.TryGetPartById(a.Value, out OpenXmlPart p) && p is ImagePart img && !parts.Contains(img))
                        parts.Add(img);
            parts.AddRange(main.ImageParts.Where(i => !parts.Contains(i)));
            return parts.Select(i => (IPicture)LoadedPicture.For(i)).ToArray();
        }

        /// <summary>Replaces text in every text element of the document (body, headers, footers, text boxes).</summary>
        public void Replace(string oldValue, string newValue)
        {
            if (string.IsNullOrEmpty(oldValue)) return;
            foreach (Text t in GetContentElements().OfType<Text>())
                if (t.Value != null && t.Value.Contains(oldValue)) t.Value = t.Value.Replace(oldValue, newValue ?? "");
        }

        public byte[] GetBytes()
        {
            using (var ms = new MemoryStream())
            {
                Save(ms);
                return ms.ToArray();
            }
        }

        public void Save(string path, bool overwrite)
        {
            if (!overwrite && File.Exists(path)) throw new IOException("The file " + path + " exists.");
            using (var fs = new FileStream(path, FileMode.Create, FileAccess.ReadWrite))
                Save(fs);
        }

        public override void Save(Stream stream)
        {
            // The package is written in memory (the SDK needs a seekable stream), then copied out.
            using (var ms = new MemoryStream())
            {
                using (WordprocessingDocument pkg = WordprocessingDocument.Create(ms, WordprocessingDocumentType.Document))
                    Write(pkg);
                ms.Position = 0;
                ms.CopyTo(stream);
            }
            stream.Flush();
        }

        private void Write(WordprocessingDocument pkg)
        {
            MainDocumentPart main = pkg.AddMainDocumentPart();
            var w = new WordWriter(this, main);

            var body = new W.Body(Tree.BlocksXml(Body.Content, w));
            body.Append(Body.Section != null ? Body.Section.ToXml(w, Body) : new Section().ToXml(w, Body));
            var document = new W.Document(body);
            DeclareNamespaces(document);
            main.Document = document;

            StyleDefinitionsPart stylesPart = main.AddNewPart<StyleDefinitionsPart>();
            W.Styles styles = (StyleDefinitions ?? new StyleDefinitions()).ToXml(w);
            MergeStyles(styles, w);
            stylesPart.Styles = styles;

            if (NumberingDefinitions != null)
                main.AddNewPart<NumberingDefinitionsPart>().Numbering = NumberingDefinitions.ToXml(w);
            else if (w.Sources.Count > 0)
            {
                W.Numbering n = w.Sources.Select(s => (s as WordprocessingDocument)?.MainDocumentPart?.NumberingDefinitionsPart?.Numbering).FirstOrDefault(x => x != null);
                if (n != null) main.AddNewPart<NumberingDefinitionsPart>().Numbering = (W.Numbering)n.CloneNode(true);
            }

            main.AddNewPart<DocumentSettingsPart>().Settings = Settings.ToXml(w);

            if (Theme is ThemePart theme) main.AddPart(theme);
            else if (Package?.MainDocumentPart?.ThemePart != null) main.AddPart(Package.MainDocumentPart.ThemePart);
            if (Package?.MainDocumentPart?.FontTablePart != null) main.AddPart(Package.MainDocumentPart.FontTablePart);

            var app = AppProperties();
            if (app != null) pkg.AddExtendedFilePropertiesPart().Properties = app;
        }

        /// <summary>Styles that blocks copied from opened documents use and this document lacks.</summary>
        private static void MergeStyles(W.Styles styles, WordWriter w)
        {
            var ids = new HashSet<string>(styles.Elements<W.Style>().Select(s => s.StyleId?.Value).Where(s => s != null));
            foreach (OpenXmlPackage source in w.Sources)
            {
                W.Styles other = (source as WordprocessingDocument)?.MainDocumentPart?.StyleDefinitionsPart?.Styles;
                if (other == null) continue;
                foreach (W.Style s in other.Elements<W.Style>())
                    if (s.StyleId != null && ids.Add(s.StyleId.Value)) styles.Append((W.Style)s.CloneNode(true));
            }
        }

        private DocumentFormat.OpenXml.ExtendedProperties.Properties AppProperties()
        {
            object[] values = { PresentationFormat, PartTitles, HeadingPairs, HyperlinkList, EnableScaling };
            if (values.All(v => v == null)) return null;
            var p = new DocumentFormat.OpenXml.ExtendedProperties.Properties();
            foreach (object v in values)
                if (v is OpenXmlElement e) p.Append(e.CloneNode(true));
            return p;
        }

        internal void LoadAppProperties(DocumentFormat.OpenXml.ExtendedProperties.Properties p)
        {
            if (p == null) return;
            PresentationFormat = p.PresentationFormat?.CloneNode(true);
            PartTitles = p.TitlesOfParts?.CloneNode(true);
            HeadingPairs = p.HeadingPairs?.CloneNode(true);
            HyperlinkList = p.HyperlinkList?.CloneNode(true);
            EnableScaling = p.ScaleCrop?.CloneNode(true);
        }

        internal static void DeclareNamespaces(OpenXmlElement root)
        {
            root.AddNamespaceDeclaration("wpc", "http://schemas.microsoft.com/office/word/2010/wordprocessingCanvas");
            root.AddNamespaceDeclaration("mc", "http://schemas.openxmlformats.org/markup-compatibility/2006");
            root.AddNamespaceDeclaration("o", "urn:schemas-microsoft-com:office:office");
            root.AddNamespaceDeclaration("r", "http://schemas.openxmlformats.org/officeDocument/2006/relationships");
            root.AddNamespaceDeclaration("m", "http://schemas.openxmlformats.org/officeDocument/2006/math");
            root.AddNamespaceDeclaration("v", "urn:schemas-microsoft-com:vml");
            root.AddNamespaceDeclaration("wp14", "http://schemas.microsoft.com/office/word/2010/wordprocessingDrawing");
            root.AddNamespaceDeclaration("wp", "http://schemas.openxmlformats.org/drawingml/2006/wordprocessingDrawing");
            root.AddNamespaceDeclaration("w10", "urn:schemas-microsoft-com:office:word");
            root.AddNamespaceDeclaration("w", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
            root.AddNamespaceDeclaration("w14", "http://schemas.microsoft.com/office/word/2010/wordml");
            root.AddNamespaceDeclaration("w15", "http://schemas.microsoft.com/office/word/2012/wordml");
            root.AddNamespaceDeclaration("wpg", "http://schemas.microsoft.com/office/word/2010/wordprocessingGroup");
            root.AddNamespaceDeclaration("wps", "http://schemas.microsoft.com/office/word/2010/wordprocessingShape");
            root.AddNamespaceDeclaration("a", "http://schemas.openxmlformats.org/drawingml/2006/main");
            root.AddNamespaceDeclaration("pic", "http://schemas.openxmlformats.org/drawingml/2006/picture");
            root.MCAttributes = new MarkupCompatibilityAttributes { Ignorable = "w14 w15 wp14" };
        }

        private static byte[] ReadAll(Stream stream)
        {
            using (var ms = new MemoryStream())
            {
                stream.CopyTo(ms);
                return ms.ToArray();
            }
        }
    }

    /// <summary>Named only in using aliases by the callers.</summary>
    public class Document { }
    /// <summary>Named only in a using alias by the callers.</summary>
    public class ListItem { }
    /// <summary>Named only in a using alias by the callers.</summary>
    public class Bullet { }
    /// <summary>Named only in a using alias by the callers.</summary>
    public class TableRow { }
    /// <summary>Named only in a using alias by the callers.</summary>
    public class TableCell { }
    /// <summary>Named only in a using alias by the callers.</summary>
    public class Line { }
    /// <summary>Named only in a using alias by the callers.</summary>
    public class UnderlineValues { }
    /// <summary>Named only in a using alias by the callers.</summary>
    public class Namespace { }
    /// <summary>Named only in a using alias by the callers.</summary>
    public class ListItemType { }
    /// <summary>Named only in a using alias by the callers.</summary>
    public class TablePropertyExceptions { }
    /// <summary>Named only in a using alias by the callers.</summary>
    public class ConditionalFormatting { }
    /// <summary>Named only in a using alias by the callers.</summary>
    public class ShadingColor { }
    /// <summary>Named only in a using alias by the callers.</summary>
    public class TextAlignment { }
    /// <summary>Named only in a using alias by the callers.</summary>
    public class HyperlinkType { }
    /// <summary>Named only in a using alias by the callers.</summary>
    public class SaveOptions { }
    /// <summary>Named only in a using alias by the callers.</summary>
    public class FileFormatType { }
    /// <summary>Named only in a using alias by the callers.</summary>
    public class Arc { }
    /// <summary>Named only in a using alias by the callers.</summary>
    public class TextFormatting { }
    /// <summary>Named only in a using alias by the callers.</summary>
    public class DocumentView { }
    /// <summary>Named only in a using alias by the callers.</summary>
    public class GraphicObjectProperties { }
    /// <summary>Named only in a using alias by the callers.</summary>
    public class WidthUnit { }
    /// <summary>Named only in a using alias by the callers.</summary>
    public class ISection { }
    /// <summary>Named only in a using alias by the callers.</summary>
    public class Bookmark { }
    /// <summary>Named only in a using alias by the callers.</summary>
    public class FormDocType { }
    /// <summary>Named only in a using alias by the callers.</summary>
    public class Anchor { }
    /// <summary>Named only in a using alias by the callers.</summary>
    public class RowAlignment { }
    /// <summary>Named only in a using alias by the callers.</summary>
    public class TableHeightType { }
    /// <summary>Named only in a using alias by the callers.</summary>
    public class TextWrapping { }
    /// <summary>Named only in a using alias by the callers.</summary>
    public class ShadingType { }
    /// <summary>Named only in a using alias by the callers.</summary>
    public class TabStop { }
}
