/*
 * Folder record holding a name, an id and a list of path strings.
 */
using System.Collections.Generic;

namespace ITGlueUtil
{
    public class DocumentFolderAttributes
    {
        public string name { get; set; }
        public long id { get; set; }

        public List<string> path { get; set; }

    }
}
