using System;
using System.Collections.Generic;

namespace NetworkDetective
{
    /// <summary>A file holding card numbers (PANs), with one entry per number found.</summary>
    public class PanFile
    {
        public string filename = "";
        public string accessTime = "";
        public string createdTime = "";
        public string modifiedTime = "";
        public Dictionary<string, PanEntry> panEntries = new Dictionary<string, PanEntry>();
    }
}
