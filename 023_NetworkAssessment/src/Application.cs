using System.Collections.Generic;

namespace NetworkAssessment
{
    /// <summary>An installed program; in the summaries also the computers that have it.</summary>
    public class Application
    {
        public string Name { get; set; }
        public string Version { get; set; }
        /// <summary>"1" for a Windows system component (hidden from Add/Remove Programs).</summary>
        public string SystemComponent { get; set; }
        public string OsType { get; set; }
        public List<string> computerList = new List<string>();
        public int count;
    }
}
