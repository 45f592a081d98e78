// Stand-in for SautinSoft PDF Focus (commercial, not served): the members pdfconverter.exe calls, handing on
// to the served PdfPig to open the PDF and to write the text of its pages in content order.
using System.IO;
using System.Linq;
using UglyToad.PdfPig;
using UglyToad.PdfPig.DocumentLayoutAnalysis.TextExtractor;

namespace SautinSoft
{
    public class PdfFocus
    {
        private PdfDocument document;

        public string Serial { get; set; }

        public int PageCount
        {
            get { return document == null ? 0 : document.NumberOfPages; }
        }

        public void OpenPdf(byte[] content)
        {
            document = PdfDocument.Open(content);
        }

        public void ToText(string path)
        {
            File.WriteAllLines(path, document.GetPages().Select(page => ContentOrderTextExtractor.GetText(page, false)));
        }
    }
}
