using System.Collections.Generic;

namespace NetworkAssessment.linux
{
    /// <summary>A group of a Linux computer (/etc/group).</summary>
    public class LinuxGroup
    {
        public int Id { get; set; }
        public int ComputerId { get; set; }
        public int Gid { get; set; }
        public string GroupName { get; set; }
        public List<string> Members { get; set; } = new List<string>();
    }
}
