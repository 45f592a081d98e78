/*
 * Holds one control's answer in an assessment: its response, comment, attachments, assignees and
 * evidence, with the control referenced by its numeric id.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace NetworkAssessment.Reports.ComplianceManagerGRC.Util
{
    public class AssessmentControlItem
    {
        public string Response { get; set; }
        public string Comment { get; set; }
        public List<Attachment> Attachments { get; set; }
        public long Control { get; set; }
        public List<string> AssignedTo { get; set; }
        public string AssignedBy { get; set; }
        public List<Evidence> Evidence { get; set; }

        /// <summary>
        /// Newtonsoft.Json skips this property, so only the numeric Control id is written or read
        /// and the resolved control object exists in memory alone.
        /// </summary>
        [JsonIgnore]
        public Control ControlObj { get; set; }
    }
}
