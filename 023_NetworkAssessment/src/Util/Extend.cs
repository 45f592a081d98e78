using System;
using System.Collections.Generic;
using System.Linq;
using Independentsoft.Office;

namespace NetworkAssessment
{
    /// <summary>Small helpers the reports call as extension methods or as Extend.X(...).</summary>
    public static class Extend
    {
        /// <summary>Population standard deviation; 0 for no values.</summary>
        public static double StandardDeviation(this IEnumerable<double> values)
        {
            List<double> list = values.ToList();
            if (list.Count == 0) return 0;
            double average = list.Average();
            return Math.Sqrt(list.Sum(v => (v - average) * (v - average)) / list.Count);
        }

        public static double StandardDeviation(this IEnumerable<int> values)
        {
            return values.Select(v => (double)v).StandardDeviation();
        }

        /// <summary>The first maxLength characters (an Excel sheet name holds at most 31).</summary>
        public static string Truncate(this string value, int maxLength)
        {
            return value == null || value.Length <= maxLength ? value : value.Substring(0, maxLength);
        }

        public static ExtendedBoolean ToExtendedBoolean(this bool value)
        {
            return value ? ExtendedBoolean.True : ExtendedBoolean.False;
        }
    }
}
