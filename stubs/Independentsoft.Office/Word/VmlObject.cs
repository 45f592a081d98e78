// Stand-in for Independentsoft.Office.Word (not served): a VML picture in a run (w:pict), holding VML shapes.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using DocumentFormat.OpenXml;
using W = DocumentFormat.OpenXml.Wordprocessing;

namespace Independentsoft.Office.Word
{
    public class VmlObject : IRunContent
    {
        public Collection<Vml.Shape> Content { get; } = new Collection<Vml.Shape>();

        public IList<IContentElement> GetContentElements() => Tree.Flatten(Content);

        internal OpenXmlElement ToXml(WordWriter w)
        {
            var pict = new W.Picture();
            foreach (Vml.Shape s in Content) pict.Append(s.ToXml(w));
            return pict;
        }
    }
}
