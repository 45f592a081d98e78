/*
 * Records one table's metadata as a serializable data contract: its creation date, its bulk-load
 * locking, replication and change data capture flags, and its lock escalation setting.
 */
namespace NetworkAssessment
{
    using System;
    using System.Runtime.Serialization;

    [Serializable]
    [DataContract(Name = "DatabaseTable",
                         Namespace = "http://www.evlatro.com")]
    public class DatabaseTable
    {
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public DateTime CreationDate { get; set; }
        [DataMember]
        public bool LockOnBulkLoad { get; set; }
        [DataMember]
        public bool IsReplicated { get; set; }
        [DataMember]
        public bool HasReplicationFilter { get; set; }
        [DataMember]
        public bool IsTrackedByCdc { get; set; }
        /// <summary>
        /// LockEscalation is stored as free text, and nothing here limits which strings it may
        /// hold.
        /// </summary>
        [DataMember]
        public String LockEscalation { get; set; }
    }
}
