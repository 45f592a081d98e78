// Stand-in for Independentsoft.Office.Word (not served): what the model needs while it is written into a
// package: the part being written, new image/hyperlink/chart relationships, and the copying of elements that
// came from an opened document (their relationships are carried over to the new package).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;

namespace Independentsoft.Office.Word
{
    internal sealed class WordWriter
    {
        private readonly Dictionary<object, string> headerParts = new Dictionary<object, string>();

        internal const string RelNs = "http://schemas.openxmlformats.org/officeDocument/2006/relationships";

        private readonly Dictionary<string, string> copied = new Dictionary<string, string>();
        private int drawingId;

        internal WordWriter(WordDocument doc, MainDocumentPart main)
        {
            Doc = doc;
            Main = main;
            Part = main;
        }

        internal WordDocument Doc { get; }

        internal MainDocumentPart Main { get; }

        /// <summary>The part whose content is being written (main document, header or footer).</summary>
        internal OpenXmlPart Part { get; set; }

        /// <summary>Source packages whose elements were written; their styles are merged in at the end.</summary>
        internal HashSet<OpenXmlPackage> Sources { get; } = new HashSet<OpenXmlPackage>();

        internal uint NextDrawingId() => (uint)++drawingId;

        /// <summary>A header part for the header (one part per header object), its relationship id from the main part.</summary>
        internal string AddHeader(Header header)
        {
            if (headerParts.TryGetValue(header, out string id)) return id;
            HeaderPart part = Main.AddNewPart<HeaderPart>();
            OpenXmlPart previous = Part;
            Part = part;
            var hdr = new DocumentFormat.OpenXml.Wordprocessing.Header(Tree.BlocksXml(header.Blocks, this));
            if (!hdr.HasChildren) hdr.Append(new DocumentFormat.OpenXml.Wordprocessing.Paragraph());
            WordDocument.DeclareNamespaces(hdr);
            part.Header = hdr;
            Part = previous;
            return headerParts[header] = Main.GetIdOfPart(part);
        }

        internal string AddFooter(Footer footer)
        {
            if (headerParts.TryGetValue(footer, out string id)) return id;
            FooterPart part = Main.AddNewPart<FooterPart>();
            OpenXmlPart previous = Part;
            Part = part;
            var ftr = new DocumentFormat.OpenXml.Wordprocessing.Footer(Tree.BlocksXml(footer.Blocks, this));
            if (!ftr.HasChildren) ftr.Append(new DocumentFormat.OpenXml.Wordprocessing.Paragraph());
            WordDocument.DeclareNamespaces(ftr);
            part.Footer = ftr;
            Part = previous;
            return headerParts[footer] = Main.GetIdOfPart(part);
        }

        internal string AddImage(byte[] data, string fileName)
        {
            string ext = Path.GetExtension(fileName ?? "").TrimStart('.').ToLowerInvariant();
            string contentType = ext == "jpg" || ext == "jpeg" ? "image/jpeg" : ext == "gif" ? "image/gif"
                : ext == "bmp" ? "image/bmp" : ext == "emf" ? "image/x-emf" : ext == "wmf" ? "image/x-wmf" : "image/png";
            if (fileName == null) contentType = SniffContentType(data) ?? contentType;
            ImagePart image = AddImagePart(Part, contentType);
            using (var ms = new MemoryStream(data ?? new byte[0]))
                image.FeedData(ms);
            return Part.GetIdOfPart(image);
        }

        internal static string SniffContentType(byte[] data)
        {
            if (data != null && data.Length > 3)
            {
                if (data[0] == 0xFF && data[1] == 0xD8) return "image/jpeg";
                if (data[0] == (byte)'G' && data[1] == (byte)'I') return "image/gif";
                if (data[0] == (byte)'B' && data[1] == (byte)'M') return "image/bmp";
                if (data[0] == 0x89 && data[1] == (byte)'P') return "image/png";
            }
            return null;
        }

        private static ImagePart AddImagePart(OpenXmlPart part, string contentType)
        {
            switch (part)
            {
                case MainDocumentPart m: return m.AddImagePart(contentType);
                case HeaderPart h: return h.AddImagePart(contentType);
                case FooterPart f: return f.AddImagePart(contentType);
                default: throw new InvalidOperationException("Pictures can only go into the document, a header or a footer.");
            }
        }

        internal string AddHyperlink(string target)
        {
            var uri = new Uri(target, UriKind.RelativeOrAbsolute);
            return Part.AddHyperlinkRelationship(uri, true).Id;
        }

        /// <summary>Deep copy of an element of an opened document, with its relationships re-created in the target part.</summary>
        internal T CloneFrom<T>(T element, OpenXmlPart source) where T : OpenXmlElement
        {
            var copy = (T)element.CloneNode(true);
            if (source == null || source.OpenXmlPackage == Part.OpenXmlPackage) return copy;
            Sources.Add(source.OpenXmlPackage);
            foreach (OpenXmlElement e in new[] { (OpenXmlElement)copy }.Concat(copy.Descendants()))
            {
                foreach (OpenXmlAttribute a in e.GetAttributes())
                {
                    if (a.NamespaceUri != RelNs || string.IsNullOrEmpty(a.Value)) continue;
                    string id = CopyRelationship(source, a.Value);
                    if (id != null) e.SetAttribute(new OpenXmlAttribute(a.Prefix, a.LocalName, a.NamespaceUri, id));
                }
            }
            return copy;
        }

        private string CopyRelationship(OpenXmlPart source, string id)
        {
            string key = source.Uri + "|" + id + "|" + Part.Uri;
            if (copied.TryGetValue(key, out string done)) return done;
            string result = null;
            OpenXmlPart target;
            if (source.TryGetPartById(id, out target))
            {
                if (target is ImagePart img)
                {
                    byte[] data = LoadedPicture.BytesOf(img);
                    result = AddImageCopy(SniffContentType(data) ?? img.ContentType, data);
                }
                else
                {
                    OpenXmlPart added = Part.AddPart(target);
                    result = Part.GetIdOfPart(added);
                }
            }
            else
            {
                HyperlinkRelationship h = source.HyperlinkRelationships.FirstOrDefault(r => r.Id == id);
                if (h != null) result = Part.AddHyperlinkRelationship(h.Uri, h.IsExternal).Id;
                else
                {
                    ExternalRelationship x = source.ExternalRelationships.FirstOrDefault(r => r.Id == id);
                    if (x != null) result = Part.AddExternalRelationship(x.RelationshipType, x.Uri).Id;
                }
            }
            copied[key] = result;
            return result;
        }

        private string AddImageCopy(string contentType, byte[] data)
        {
            ImagePart image = AddImagePart(Part, contentType);
            using (var ms = new MemoryStream(data))
                image.FeedData(ms);
            return Part.GetIdOfPart(image);
        }
    }
}

