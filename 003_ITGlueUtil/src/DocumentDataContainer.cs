/*
 * Wraps a single DocumentData under a data property.
 */
namespace ITGlueUtil
{
    public class DocumentDataContainer
    {
        public DocumentData data { get; set; }
    }
}
