/*
 * One macOS group on a computer, with its IDs, names and a member list that starts empty.
 */
using System.Collections.Generic;

namespace NetworkAssessment.macos
{
    public class MacGroup
    {
        public int GroupId;
        public string GroupName = "";
        public string GroupRealName = "";
        public int ComputerId;
        public List<string> Members = new List<string>();
    }
}
