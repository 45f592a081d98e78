using System;
using System.IO;
using UglyToad.PdfPig;

namespace NetworkDetective.FileScanner.FileHandlers.Helper
{
    /// <summary>Tells an IT Glue run book (a PDF exported from IT Glue) from other PDF files.</summary>
    public class ItGlueRunBookFileIdentifier
    {
        /// <summary>True when the first page of the PDF names IT Glue.</summary>
        public bool IsITGlueBookFile(string pdfPath)
        {
            try
            {
                if (!File.Exists(pdfPath)) return false;
                using (PdfDocument pdf = PdfDocument.Open(pdfPath))
                {
                    if (pdf.NumberOfPages < 1) return false;
                    string text = pdf.GetPage(1).Text.ToLower();
                    return text.Contains("it glue") || text.Contains("itglue");
                }
            }
            catch
            {
                return false;
            }
        }
    }
}
