using System.Collections.Generic;

namespace Utility.DomainController
{
    /// <summary>
    /// Orders domains by name (case-insensitive) for the domain tree.
    /// </summary>
    public class DomainComparer : IComparer<DcDomain>
    {
        public int Compare(DcDomain x, DcDomain y)
        {
            return string.Compare(x.domainName, y.domainName, true);
        }
    }
}
