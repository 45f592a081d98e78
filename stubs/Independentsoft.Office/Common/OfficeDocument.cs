// Stand-in for Independentsoft.Office (not served): the base of every document that can be saved to a stream
// (WordDocument here; the Spreadsheet stand-in's Workbook derives from it too).
using System.IO;

namespace Independentsoft.Office
{
    public abstract class OfficeDocument
    {
        public abstract void Save(Stream stream);
    }
}
