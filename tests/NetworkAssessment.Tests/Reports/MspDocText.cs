using System.IO;
using System.Linq;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;

namespace NetworkAssessment.Tests
{
    // Opens a written .xlsx/.docx/.pptx package and joins its texts with "|", for the report tests.
    internal static class MspDocText
    {
        // Sheet names, then each sheet's cell texts in order (shared strings looked up), joined by "|".
        public static string Xlsx(byte[] bytes)
        {
            using (var doc = SpreadsheetDocument.Open(new MemoryStream(bytes), false))
            {
                WorkbookPart book = doc.WorkbookPart;
                var shared = book.SharedStringTablePart?.SharedStringTable.Elements<SharedStringItem>().Select(i => i.InnerText).ToList();
                var sheets = book.Workbook.Descendants<Sheet>().ToList();
                return string.Join("|", sheets.Select(s => s.Name.Value).Concat(sheets
                    .SelectMany(s => ((WorksheetPart)book.GetPartById(s.Id)).Worksheet.Descendants<Cell>())
                    .Select(c => c.DataType?.Value == CellValues.SharedString ? shared[int.Parse(c.CellValue.Text)] : c.InnerText)));
            }
        }

        // Each slide's paragraph texts in slide order, joined by "|".
        public static string Pptx(byte[] bytes)
        {
            using (var doc = PresentationDocument.Open(new MemoryStream(bytes), false))
                return string.Join("|", doc.PresentationPart.Presentation.SlideIdList.Elements<DocumentFormat.OpenXml.Presentation.SlideId>()
                    .SelectMany(id => ((SlidePart)doc.PresentationPart.GetPartById(id.RelationshipId)).Slide
                        .Descendants<DocumentFormat.OpenXml.Drawing.Paragraph>().Select(p => p.InnerText)));
        }

        public static string Docx(Stream stream)
        {
            stream.Position = 0;
            using (var doc = WordprocessingDocument.Open(stream, false))
                return string.Join("|", doc.MainDocumentPart.Document.Descendants<DocumentFormat.OpenXml.Wordprocessing.Paragraph>().Select(p => p.InnerText));
        }
    }
}
