// Stand-in for Independentsoft.Office.Word (not served): page headers and footers (header/footer parts).
using System.Collections.Generic;

namespace Independentsoft.Office.Word.HeaderFooter
{
    public enum HeaderFooterType { Default, First }
}

namespace Independentsoft.Office.Word
{
    using Independentsoft.Office.Word.HeaderFooter;
    using Independentsoft.Office.Word.Tables;

    public class Header : IContentElement
    {
        internal ContentCollection<IBlockElement> Blocks = new ContentCollection<IBlockElement>();

        public HeaderFooterType Type { get; set; }

        public void Add(IBlockElement block)
        {
            Blocks.Add(block);
        }

        public Header Clone()
        {
            var h = new Header { Type = Type };
            foreach (IBlockElement b in Blocks) h.Blocks.Add(b is Paragraph p ? p.Clone() : b is Table t ? t.Clone() : b);
            return h;
        }

        public IList<IContentElement> GetContentElements() => Tree.Flatten(Blocks);
    }

    public class Footer : IContentElement
    {
        internal ContentCollection<IBlockElement> Blocks = new ContentCollection<IBlockElement>();

        public HeaderFooterType Type { get; set; }

        public void Add(IBlockElement block)
        {
            Blocks.Add(block);
        }

        public IList<IContentElement> GetContentElements() => Tree.Flatten(Blocks);
    }
}
