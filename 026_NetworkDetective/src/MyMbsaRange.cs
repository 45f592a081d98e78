using System;
using System.Collections.Generic;

namespace NetworkDetective
{
    public class MyMbsaRange
    {
        public string range = "";
        public List<string> mbsaList = new List<string>();
    }
}
