using System.Linq;

namespace NetworkDetectiveHelper
{
    /// <summary>CVSS severity bands that vulnerability-scan reports are filtered to.</summary>
    public static class CvssFilters
    {
        /// <summary>The CVSS v3 qualitative severity ratings.</summary>
        public enum CvssSeverityLevel
        {
            None,
            Low,
            Medium,
            High,
            Critical
        }

        /// <summary>The severity levels of a filter as report text, highest first, with their score ranges.</summary>
        public class CvssSeverityLevelsFilter
        {
            private readonly CvssSeverityLevel[] _levels;

            public CvssSeverityLevelsFilter(CvssSeverityLevel[] levels)
            {
                _levels = levels ?? new CvssSeverityLevel[0];
            }

            public override string ToString()
            {
                if (_levels.Length == 0) return "All";
                return string.Join(", ", _levels.Distinct().OrderByDescending(l => l).Select(Describe));
            }

            private static string Describe(CvssSeverityLevel level)
            {
                switch (level)
                {
                    case CvssSeverityLevel.Critical: return "Critical (9.0-10.0)";
                    case CvssSeverityLevel.High: return "High (7.0-8.9)";
                    case CvssSeverityLevel.Medium: return "Medium (4.0-6.9)";
                    case CvssSeverityLevel.Low: return "Low (0.1-3.9)";
                    default: return "None (0.0)";
                }
            }
        }
    }
}
