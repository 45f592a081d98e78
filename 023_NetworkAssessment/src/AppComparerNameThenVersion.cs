using System;
using System.Collections.Generic;

namespace NetworkAssessment
{
    /// <summary>Orders applications by name, then by version text.</summary>
    public class AppComparerNameThenVersion : IComparer<Application>
    {
        public int Compare(Application x, Application y)
        {
            if (x.Name != y.Name)
                return String.Compare(x.Name, y.Name);
            return String.Compare(x.Version, y.Version);
        }
    }
}
