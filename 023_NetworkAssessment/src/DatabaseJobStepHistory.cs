/*
 * Holds the record of one run of one database job step as a plain data contract. Every property is
 * a DataMember, so all of them travel when the object is serialized. Nothing in this class fills,
 * checks or converts the values.
 */
namespace NetworkAssessment
{
    using System;
    using System.Runtime.Serialization;

    [Serializable]
    [DataContract(Name = "DatabaseJobStepHistory",
                         Namespace = "http://www.evlatro.com")]
    public class DatabaseJobStepHistory
    {
        [DataMember]
        public int InstanceId { get; set; }
        [DataMember]
        public string Id { get; set; }
        [DataMember]
        public int StepId { get; set; }
        [DataMember]
        public string StepName { get; set; }
        [DataMember]
        public int SqlMessageId { get; set; }
        [DataMember]
        public int SqlSeverity { get; set; }
        [DataMember]
        public string Message { get; set; }
        [DataMember]
        public int RunStatus { get; set; }
        /// <summary>
        /// RunDate is a non-nullable DateTime, so an unset value serializes as DateTime.MinValue
        /// rather than being left out.
        /// </summary>
        [DataMember]
        public DateTime RunDate { get; set; }
        [DataMember]
        public int RunDuration { get; set; }
        [DataMember]
        public int OperatorIdEmailed { get; set; }
        [DataMember]
        public int OperatorIdNetSet { get; set; }
        [DataMember]
        public int OperatorIdPaged { get; set; }
        [DataMember]
        public int RetriesAttempted { get; set; }
        [DataMember]
        public string Server { get; set; }
    }
}
