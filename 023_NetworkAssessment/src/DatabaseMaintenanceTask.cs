/*
 * Names one maintenance task by Id and Name, as a serializable data contract held in a sub-plan's
 * Tasks list.
 */
namespace NetworkAssessment
{
    using System;
    using System.Runtime.Serialization;

    [Serializable]
    [DataContract(Name = "DatabaseMaintenanceTask",
                         Namespace = "http://www.evlatro.com")]
    public class DatabaseMaintenanceTask
    {
        [DataMember]
        public string Id { get; set; }
        [DataMember]
        public string Name { get; set; }
    }
}
