/*
 * Data contract with three serialized members (text, type and size in bytes), published under the
 * contract name Query and the declared namespace.
 */
using System;
using Ionic.Zip;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Web;

namespace NetworkAssessment
{
    [DataContract(Name = "Query", Namespace = "http://www.assessmentvendor.example")] 
    [Serializable]
    public class Query
    {
        [DataMember]

        public string Text { get; set; }
        [DataMember]
        
        public string Type { get; set; }
        [DataMember]
        
        public int SizeBytes { get; set; }
    }
}
