// Stand-in for Independentsoft.Office.Word.CustomMarkup (not served): content controls (w:sdt) holding
// paragraphs, with a tag, an alias and a drop-down list.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using W = DocumentFormat.OpenXml.Wordprocessing;

namespace Independentsoft.Office.Word.CustomMarkup
{
    public class DropDownListItem
    {
        public string DisplayText { get; set; }
        public string Value { get; set; }
    }

    public class DropDownListItemCollection : Collection<DropDownListItem>
    {
    }

    public class DropDownList
    {
        public DropDownListItemCollection Items { get; } = new DropDownListItemCollection();
    }

    /// <summary>Properties of a content control (w:sdtPr).</summary>
    public class StructuredDocumentTagProperties
    {
        public string Tag { get; set; }
        public string Alias { get; set; }
        public DropDownList DropDownList { get; set; }
    }

    public class StructuredDocumentTag : IBlockElement
    {
        public StructuredDocumentTagProperties Properties { get; } = new StructuredDocumentTagProperties();
        public ContentCollection<IBlockElement> Content { get; } = new ContentCollection<IBlockElement>();
        internal W.SdtProperties Original;
        internal DocumentFormat.OpenXml.Packaging.OpenXmlPart Source;

        public IList<IContentElement> GetContentElements() => Tree.Flatten(Content);

        internal W.SdtBlock ToXml(WordWriter w)
        {
            // A control read from a document keeps its properties as they were.
            var pr = Original != null ? w.CloneFrom(Original, Source) : new W.SdtProperties();
            if (Original == null && Properties.Alias != null) pr.Append(new W.SdtAlias { Val = Properties.Alias });
            if (Original == null && Properties.Tag != null) pr.Append(new W.Tag { Val = Properties.Tag });
            if (Original == null && Properties.DropDownList != null)
                pr.Append(new W.SdtContentDropDownList(Properties.DropDownList.Items.Select(i => new W.ListItem { DisplayText = i.DisplayText, Value = i.Value })));
            var content = new W.SdtContentBlock(Tree.BlocksXml(Content, w));
            if (!content.HasChildren) content.Append(new W.Paragraph());
            return new W.SdtBlock(pr, content);
        }
    }
}
