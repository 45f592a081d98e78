/*
 * One upload entry combining a type, DocumentAttributes and DocumentRelationships with
 * attachments.
 */
namespace ITGlueUtil
{
    public class DocumentUploadData
    {
        public string type { get; set; }
        public DocumentAttributes attributes { get; set; }
        public DocumentRelationships relationships { get; set; }
    }
}
