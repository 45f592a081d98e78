/*
 * Keeps only the most recently saved WordDocument so its bytes can be read back whole, and does no
 * bookmark rewriting or new-document creation.
 */
using System.Collections.Generic;
using Independentsoft.Office.Word;
namespace NetworkAssessment.Util
{
    public class BackCompatPageChunkManager : PageChunkManager
    {
        private WordDocument Document { get; set; }

        public override void SaveChunk(WordDocument doc)
        {
            // Each call replaces the previous document, so GetDocumentBytes returns only the last
            // one saved.
            Document = doc;
        }

        public override void OverWriteFirstDocxWithCorrectOtherFileBookmarks(Dictionary<string, string> bookmarkidAndTargetDict)
        {
        }

        public override WordDocument GetNewDocument(WordDocument doc)
        {
            // Returns the same instance, so callers keep writing into one document.
            return doc;
        }

        public byte[] GetDocumentBytes()
        {
            // SaveChunk must run first, because Document is null until then.
            byte[] bytes = Document.GetBytes();
            return bytes;
        }
    }
}
