using System;
using System.Collections.Generic;

namespace NetworkDetective
{
    public class MyInternetInfo
    {
        public int msToGoogle = -1;
        public int msToYahoo = -1;
        public string tracerouteToGoogle = "";
    }
}
