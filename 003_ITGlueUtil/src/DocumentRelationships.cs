/*
 * Holds a document's attachments container under a relationships object.
 */
namespace ITGlueUtil
{
    public class DocumentRelationships
    {
        public DocumentAttachmentsContainer attachments { get; set; }
    }
}
