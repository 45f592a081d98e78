using System.Collections.Generic;

namespace NetworkDetectiveHelper.Util.Appliance
{
    /// <summary>A site's alert configuration as the portal sends it (XML); AppliedPoliciesEx names the policies in force.</summary>
    public class PlusAlerts
    {
        public List<string> AppliedPoliciesEx = new List<string>();
    }
}
