/*
 * Nested shapes for an attachments payload: a container holds data entries, each with a type and
 * attributes wrapping one attachment's content and file name.
 */
namespace ITGlueUtil
{
    public class DocumentAttachmentAttributesAttachment
    {
        public string content { get; set; }
        public string file_name { get; set; }
    }

    public class DocumentAttachmentAttributesAttachmentContainer
    {
        public DocumentAttachmentAttributesAttachment attachment { get; set; }
    }

    public class DocumentAttachmentData
    {
        public string type { get; set; }
        public DocumentAttachmentAttributesAttachmentContainer attributes { get; set; }
    }

    public class DocumentAttachmentsContainer
    {
        public DocumentAttachmentData[] data { get; set; }
    }
}
