using System;
using System.Collections.Generic;

namespace NetworkDetective
{
    public class MyLocalProfile
    {
        public string sid = "";
        public string localPath = "";
    }
}
