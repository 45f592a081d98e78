/*
 * Holds one requirement's answer in an assessment, keyed by numeric requirement id, along with the
 * resolved requirement and its control answers kept in memory.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace NetworkAssessment.Reports.ComplianceManagerGRC.Util
{
    public class AssessmentRequirementsItem
    {
        public string Response { get; set; }
        public string Comment { get; set; }
        public List<Attachment> Attachments { get; set; }
        public long Requirement { get; set; }
        public List<string> AssignedTo { get; set; }
        public string AssignedBy { get; set; }

        /// <summary>
        /// Not serialized, so only the numeric Requirement id round-trips through JSON.
        /// </summary>
        [JsonIgnore]
        public Requirement RequirementObj { get; set; }

        /// <summary>
        /// Also skipped by JSON, so these control answers are never written or read together with
        /// the requirement.
        /// </summary>
        [JsonIgnore]
        public List<AssessmentControlItem> Controls { get; set; }
    }
}
