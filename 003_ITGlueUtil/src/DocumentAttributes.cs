/*
 * Settable document fields: organization id, name, upload flag and folder id.
 */
namespace ITGlueUtil
{
    public class DocumentAttributes
    {
        public long organization_id { get; set; }
        public string name { get; set; }
        public bool is_uploaded { get; set; }
        public long document_folder_id { get; set; }
    }
}
