/*
 * Value-type upload request holding a document name, raw file bytes and a target folder id.
 */
using Newtonsoft.Json;

namespace ITGlueUtil
{
    public struct ItGlueDocumentUpload
    {
        public string DocumentName { get; set; }
        public byte[] DocumentBytes { get; set; }
        public long FolderId { get; set; }
    }
}
