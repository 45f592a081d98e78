/*
 * Plain record of one stored procedure's name, type, dates and execution count. Each property is a
 * DataMember for data-contract serialization, and the class is also marked Serializable for
 * runtime serializers.
 */
using System;
using System.Runtime.Serialization;

namespace NetworkAssessment
{
    [DataContract(Name = "StoredProcedure", Namespace = "http://www.evlatro.com")]
    [Serializable()]
    public class StoredProcedure
    {
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string TypeDescription { get; set; }

        [DataMember]
        public DateTime CreationDate { get; set; }

        [DataMember]
        public DateTime ModifiedDate { get; set; }

        [DataMember]
        public DateTime CachedTime { get; set; }

        [DataMember]
        public DateTime LastExecutionTime { get; set; }

        [DataMember]
        public int ExecutionCount { get; set; }

    }
}
