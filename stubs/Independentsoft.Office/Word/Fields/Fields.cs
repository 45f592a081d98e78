// Stand-in for Independentsoft.Office.Word.Fields (not served): simple fields (w:fldSimple): page number,
// number of pages, or any field instruction.
using System.Collections.Generic;
using W = DocumentFormat.OpenXml.Wordprocessing;

namespace Independentsoft.Office.Word.Fields
{
    public class SimpleField : IContentElement
    {
        internal string Instruction;

        public SimpleField()
        {
            Instruction = "";
        }

        public SimpleField(string instruction)
        {
            Instruction = instruction;
        }

        public SimpleField(Page page)
        {
            Instruction = " PAGE ";
        }

        public SimpleField(NumberOfPages pages)
        {
            Instruction = " NUMPAGES ";
        }

        public IList<IContentElement> GetContentElements() => new List<IContentElement>();

        internal W.SimpleField ToXml(WordWriter w)
        {
            // The cached result shown until the field is updated.
            return new W.SimpleField(new W.Run(new W.Text("1"))) { Instruction = Instruction };
        }
    }
}

namespace Independentsoft.Office.Word
{
    /// <summary>The current page number field (PAGE).</summary>
    public class Page
    {
    }

    /// <summary>The page count field (NUMPAGES).</summary>
    public class NumberOfPages
    {
    }
}
