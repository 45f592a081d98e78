// Stand-in for SgmlReader (not served): the members 023's policy-report parser calls. It reads HTML as XML: the
// HTML from InputStream is made well-formed by HtmlAgilityPack (served) and then read through an ordinary XmlReader.
using System;
using System.IO;
using System.Xml;
using HtmlAgilityPack;

namespace Sgml
{
    public enum CaseFolding
    {
        None,
        ToUpper,
        ToLower
    }

    public class SgmlReader : XmlReader
    {
        private XmlReader _inner;

        /// <summary>The document type of the input; only "HTML" is read.</summary>
        public string DocType { get; set; }

        public WhitespaceHandling WhitespaceHandling { get; set; } = WhitespaceHandling.All;

        /// <summary>How element and attribute names are cased in the output.</summary>
        public CaseFolding CaseFolding { get; set; } = CaseFolding.None;

        public TextReader InputStream { get; set; }

        private XmlReader Inner
        {
            get
            {
                if (_inner == null)
                {
                    var html = new HtmlDocument
                    {
                        OptionOutputAsXml = true,
                        OptionOutputOriginalCase = CaseFolding == CaseFolding.None,
                        OptionOutputUpperCase = CaseFolding == CaseFolding.ToUpper
                    };
                    html.LoadHtml(InputStream == null ? "" : InputStream.ReadToEnd());
                    var xml = new StringWriter();
                    html.Save(xml);
                    var settings = new XmlReaderSettings
                    {
                        DtdProcessing = DtdProcessing.Ignore,
                        IgnoreWhitespace = WhitespaceHandling == WhitespaceHandling.None,
                        XmlResolver = null
                    };
                    _inner = XmlReader.Create(new StringReader(xml.ToString()), settings);
                }
                return _inner;
            }
        }

        public override bool Read() => Inner.Read();
        public override int AttributeCount => Inner.AttributeCount;
        public override string BaseURI => Inner.BaseURI;
        public override int Depth => Inner.Depth;
        public override bool EOF => Inner.EOF;
        public override bool IsEmptyElement => Inner.IsEmptyElement;
        public override string LocalName => Inner.LocalName;
        public override string NamespaceURI => Inner.NamespaceURI;
        public override XmlNameTable NameTable => Inner.NameTable;
        public override XmlNodeType NodeType => Inner.NodeType;
        public override string Prefix => Inner.Prefix;
        public override ReadState ReadState => _inner == null ? ReadState.Initial : _inner.ReadState;
        public override string Value => Inner.Value;
        public override string GetAttribute(int i) => Inner.GetAttribute(i);
        public override string GetAttribute(string name) => Inner.GetAttribute(name);
        public override string GetAttribute(string name, string namespaceURI) => Inner.GetAttribute(name, namespaceURI);
        public override string LookupNamespace(string prefix) => Inner.LookupNamespace(prefix);
        public override bool MoveToAttribute(string name) => Inner.MoveToAttribute(name);
        public override bool MoveToAttribute(string name, string ns) => Inner.MoveToAttribute(name, ns);
        public override bool MoveToElement() => Inner.MoveToElement();
        public override bool MoveToFirstAttribute() => Inner.MoveToFirstAttribute();
        public override bool MoveToNextAttribute() => Inner.MoveToNextAttribute();
        public override bool ReadAttributeValue() => Inner.ReadAttributeValue();
        public override void ResolveEntity() => Inner.ResolveEntity();

        public override void Close()
        {
            if (_inner != null)
                _inner.Close();
        }
    }
}
