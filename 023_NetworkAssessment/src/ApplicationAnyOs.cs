using System.Collections.Generic;

namespace NetworkAssessment
{
    /// <summary>A program counted over every operating system, with a numeric version for sorting.</summary>
    public class ApplicationAnyOs
    {
        public string Name { get; set; }
        /// <summary>-1 when the version text is not a number.</summary>
        public decimal Version { get; set; }
        public List<string> computerList = new List<string>();
        public int count;
    }
}
