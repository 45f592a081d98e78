/*
 * Wraps an array of DocumentUploadData entries under a data property.
 */
namespace ITGlueUtil
{
    public class DocumentUploadContainer
    {
        public DocumentUploadData[] data { get; set; }
    }
}
