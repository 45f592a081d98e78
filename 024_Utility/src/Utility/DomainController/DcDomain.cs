using System.Collections.Generic;

namespace Utility.DomainController
{
    /// <summary>
    /// One domain found by DcUtilities.GetDomainsAndOus: its DNS name and the OU/container paths
    /// ("Parent/Child") inside it.
    /// </summary>
    public class DcDomain
    {
        public string domainName = "";
        public List<string> ouList = new List<string>();
    }
}
