using System;
using System.Collections.Generic;

namespace NetworkDetective
{
    public class MyHipaaMailFile
    {
        public string filename = "";
        public string matchingExtension = "";
    }
}
