/*
 * Per-file record of a file name, its access, created and modified times, and entries keyed by
 * integer. Reset blanks every string field and empties the dictionary so the same instance can be
 * reused.
 */
using System.Collections.Generic;

namespace NetworkDetective
{
    public class GdprFile
    {
        public void Reset()
        {
            filename = "";
            accessTime = "";
            createdTime = "";
            modifiedTime = "";
            gdprEntries.Clear();
        }
        public string filename = "";
        public string accessTime = "";
        public string createdTime = "";
        public string modifiedTime = "";
        public Dictionary<int, GdprEntry> gdprEntries = new Dictionary<int, GdprEntry>();
    }
}
