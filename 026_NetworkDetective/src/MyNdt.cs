using System;
using System.Collections.Generic;

namespace NetworkDetective
{
    /// <summary>One NDT speed test: the server tested and what the client reported.</summary>
    public class MyNdt
    {
        public string region = "";
        public string location = "";
        public string server = "";
        public string output = "";
        public string error = "";
    }
}
