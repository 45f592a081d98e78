using System;
using System.Collections.Generic;

namespace NetworkDetective
{
    /// <summary>A domain the run is limited to (-domains), with the OUs wanted in it.</summary>
    public class WantedDomain
    {
        public string domainName = "";
        public List<string> ouList = new List<string>();
    }
}
