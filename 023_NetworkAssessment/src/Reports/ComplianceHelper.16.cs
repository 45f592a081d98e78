/*
 * Holds the report category names as string constants and a comparer that sorts rows, given as
 * string lists, by a dotted address in element 0 and then by element 1. Address segments compare
 * as numbers, so the order is numeric rather than plain text order.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;

namespace NetworkAssessment.Reports
{
    public partial class ComplianceHelper
    {
        public static class Categories
        {
            public const string categoryFullDetailReport = "Full Detail Report";
            public const string categoryGDPREvidenceOfCompliance = "GDPR Evidence Of Compliance";
            public const string categoryHIPAAEvidenceOfCompliance = "Evidence of HIPAA Policy Compliance";
            public const string categoryPCINvtMediumHigh = "Section11_2_3";
            public const string categoryInternalVulnerabilitiesDetail = "InternalVulnerabilitiesDetail";
            public const string categoryPCISection1_1_6 = "Section1_1_6";
            public const string categoryPCISection1_3_5 = "Section1_3_5";
            public const string categoryPCISection5_1 = "Section5_1";
        }

        /// <summary>
        /// Each row passed in must hold at least two elements: element 0 is split on dots and
        /// element 1 breaks ties.
        /// </summary>
        private class IpCompareText : IComparer<List<string>>
        {
            public int Compare(List<string> aValueList, List<string> bValueList)
            {
                // Split into segments of IP Address
                var aSplit = aValueList[0].Split('.');
                var bSplit = bValueList[0].Split('.');
                // Loop through each until we find a difference
                for (int i = 0; i < aSplit.Length; i++)
                {
                    // Parse each segment as a number
                    int a, b;
                    // TryParse fails on segments that are not whole numbers, which sends the pair
                    // to the mixed-type branch below.
                    bool aSuccess = int.TryParse(aSplit[i], out a);
                    bool bSuccess = int.TryParse(bSplit[i], out b);
                    // If both numbers
                    if (aSuccess && bSuccess)
                    {
                        // If not equal, sort
                        if (a != b)
                        {
                            if (a < b) return -1;
                            return 1;
                        }
                    }
                    // Otherwise not both numbers
                    else
                    {
                        // Numbers are smaller than strings
                        if (aSuccess) return -1;
                        if (bSuccess) return 1;
                        // When neither segment is a number, the rows count as equal at once, and
                        // later segments and element 1 are not checked.
                        return 0;
                    }
                }
                // Otherwise compare second value
                return string.Compare(aValueList[1], bValueList[1]);
            }
        }
    }
}
