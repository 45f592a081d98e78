using System;
using System.Collections.Generic;

namespace NetworkDetective
{
    public class PanEntry
    {
        public string cardNumber = "";
        public string cardType = "";
        public int count = 0;
    }
}
