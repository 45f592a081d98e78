/*
 * Pairs a type string with free-form attributes keyed by name.
 */
using System.Collections.Generic;

namespace ITGlueUtil
{
    public class DocumentData
    {
        public string type { get; set; }
        public Dictionary<string, object> attributes { get; set; }
    }
}
