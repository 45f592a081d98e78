/*
 * Orders IP address strings of either version. Each address is split on dots and colons. Addresses
 * with the same part count are compared part by part as hex numbers; otherwise the one with fewer
 * parts comes first, so four-part IPv4 sorts before eight-part IPv6.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace NetworkAssessment.Util
{
    public class IPAllVersionComparer : IComparer<string>
    {
        public int Compare(string a, string b)
        {
            if (a == b)
            {
                return 0;
            }
            //short loopback form loses, forcing ascending order
            else if (a == "::1" && b is string &&!b.Contains(":"))
            {
                return 1;
            }
            else if (b == "::1" && a is string && !a.Contains(":"))
            {
                return -1;
            }
            else
            {
                // A null becomes "", which is one empty part.
                var aParts = (a ?? "").Split(new[] { '.', ':' });
                var bParts = (b ?? "").Split(new[] { '.', ':' });
                if (aParts.Length == bParts.Length) //if both same version, just compare parts
                {
                    // Decimal octets read as hex keep their order ("9" is 9, "10" is 16). Empty
                    // parts from "::" count as 0, a part that is not hex falls back to string
                    // comparison, and the first unequal part decides, giving 0 when none differ.
                    return aParts.Zip(bParts,
                        (x, y) =>
                            uint.TryParse(x.Length == 0 ? "0" : x //loopback hex shortening
                            ,NumberStyles.HexNumber, 
                                CultureInfo.InvariantCulture, 
                                out uint xHex)
                        &&
                            uint.TryParse(y.Length == 0 ? "0" : y //loopback hex shortening
                            ,NumberStyles.HexNumber, 
                                CultureInfo.InvariantCulture, 
                                out uint yHex)
                                ? xHex.CompareTo(yHex) 
                                : x.CompareTo(y))
                        .FirstOrDefault(i => i != 0);
                }
                else   //return the shorter one, no point sorting ipv6 vs ipv4
                {
                    return aParts.Length.CompareTo(bParts.Length);
                }
            }
        }
    }
}
