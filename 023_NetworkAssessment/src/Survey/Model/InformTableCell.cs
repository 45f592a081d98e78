/*
 * One table cell: an untyped Value, per-culture text and arbitrary tag objects. InformTableRow
 * keeps these in a list and reads Value through ToString, treating null as empty text.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace NetworkAssessment.Survey.Model
{
    [Serializable]
    [DataContract(Name = "InformTableCell", Namespace = "http://www.evlatro.com")]
    public class InformTableCell
    {
        [DataMember]
        public object Value { get; set; }

        [DataMember]
        public Dictionary<string, string> ValueLocalized { get; set; }

        [DataMember]
        public List<object> Tags { get; set; }

        public InformTableCell()
        {
            Tags = new List<object>();
            ValueLocalized = new Dictionary<string, string>();
        }
    }
}
