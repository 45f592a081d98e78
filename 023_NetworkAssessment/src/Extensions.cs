/*
 * Adds string extension methods that search for or compare text while ignoring case under the
 * invariant culture.
 */
using System;

namespace NetworkAssessment
{
    public static class Extensions
    {
        public static bool ContainsIgnoreCase(this String mainString, String value)
        {
            // A null value returns false instead of throwing; the cast to object makes this a
            // plain reference check.
            if ((object)value == null)
            {
                return false;
            }
            return mainString.IndexOf(value, StringComparison.InvariantCultureIgnoreCase) >= 0;
        }

        public static bool EqualsIgnoreCase(this String mainString, String value)
        {
            return mainString.Equals(value, StringComparison.InvariantCultureIgnoreCase);
        }
    }
}
