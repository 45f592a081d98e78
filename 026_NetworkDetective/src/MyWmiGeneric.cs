using System;
using System.Collections.Generic;

namespace NetworkDetective
{
    /// <summary>A WMI association row (such as Win32_LogicalDiskToPartition): its two object paths.</summary>
    public class MyWmiGeneric
    {
        public string antecedent = "";
        public string dependent = "";
    }
}
