/*
 * Extends CachedGroup with a per-group list of members, each holding a display name and an access
 * string that starts empty rather than null.
 */
using System.Collections.Generic;
using NetworkAssessment.SQLite.Data;

namespace NetworkAssessment.SQLite.Data.DTOs
{
    public class CachedGroupWithData : CachedGroup
    {
        public List<MemberWithData> memberWithDataList = new List<MemberWithData>();
    }
    public class MemberWithData
    {
        public string DisplayName { get; set; }
        public string Access { get; set; } = "";
    }
}
