using System;
using System.Collections.Generic;

namespace NetworkDetective
{
    /// <summary>An Active Directory domain of the forest.</summary>
    public class MyDomain
    {
        public int id = 0;
        public string name = "";
        public string ldapServer = "";
    }
}
