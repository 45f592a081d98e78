/*
 * Describes a compliance control: its numeric id and text control id, localized descriptions,
 * guidance, policy and procedures, and the requirements it groups.
 */
using System.Collections.Generic;

namespace NetworkAssessment.Reports.ComplianceManagerGRC.Util
{
    public class Control
    {
        /// <summary>
        /// A numeric key. The long ControlId fields elsewhere hold values of this kind, while
        /// ControlId below is a separate text identifier.
        /// </summary>
        public long Id { get; set; }
        public string ControlId { get; set; }

        public LoctextWithId ShortDesc { get; set; }
        public LoctextWithId LongDesc { get; set; }
        public LoctextWithId Guidance { get; set; }
        public LoctextWithId Policy { get; set; }
        public List<LoctextWithId> Procedures {  get; set; }

        public List<Requirement> Requirements { get; set; }

        public bool IsSystem { get; set; }
    }
}
