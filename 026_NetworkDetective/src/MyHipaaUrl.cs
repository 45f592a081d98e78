using System;
using System.Collections.Generic;

namespace NetworkDetective
{
    public class MyHipaaUrl
    {
        public string browser = "";
        public string filename = "";
        public string url = "";
        public string matchingRegex = "";
    }
}
