/*
 * Describes a requirement within a standard: its display order, text id, localized descriptions,
 * numeric control and standard ids, and reference links. Crosswalk is a separate record that ties
 * a described crosswalk to a standard id with its own display order.
 */
using System.Collections.Generic;

namespace NetworkAssessment.Reports.ComplianceManagerGRC.Util
{
    public class Requirement
    {
        public long Id { get; set; }
        public int Order { get; set; }
        public string RequirementId { get; set; }

        public LoctextWithId ShortDesc { get; set; }
        public LoctextWithId LongDesc { get; set; }
        public LoctextWithId Guidance { get; set; }
        public LoctextWithId Policy { get; set; }
        /// <summary>
        /// Numeric control and standard ids, as opposed to the text identifiers carried by Control
        /// and by this class's RequirementId.
        /// </summary>
        public long ControlId { get; set; }
        public long StandardId { get; set; }
        public List<ReqReferences> ReferenceUrls { get; set; }
        /// <summary>
        /// A reference link whose RequirementId is numeric, unlike the string RequirementId on the
        /// enclosing class.
        /// </summary>
        public class ReqReferences
        {
            public long Id { get; set; }
            public string Label { get; set; }
            public string Url { get; set; }
            public long RequirementId { get; set; }
        }
    }

    public class Crosswalk
    {
        public long Id { get; set; }
        public long StandardId { get; set; }
        public string CrosswalkDesc { get; set; }
        public int DisplayOrder { get; set; }
    }
}
