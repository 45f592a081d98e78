/*
 * Describes one sub-plan of a maintenance plan: its job, its schedule and its list of tasks, all
 * serialized as data contract members. The parent plan finds a sub-plan by comparing this Id,
 * braces included.
 */
namespace NetworkAssessment
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [Serializable]
    [DataContract(Name = "DatabaseMaintenanceSubPlan",
                         Namespace = "http://www.evlatro.com")]
    [KnownType(typeof(DatabaseMaintenanceTask))]
    [KnownType(typeof(DatabaseMaintenanceTask))]
    [KnownType(typeof(DatabaseJob))]
    [KnownType(typeof(DatabaseJob))]
    public class DatabaseMaintenanceSubPlan
    {
        [DataMember]
        public string Id { get; set; }
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string Description { get; set; }
        [DataMember]
        public DatabaseJob Job { get; set; }
        [DataMember]
        public DatabaseJobSchedule Schedule { get; set; }
        [DataMember]
        public List<DatabaseMaintenanceTask> Tasks { get; set; }

        /// <summary>
        /// Tasks starts as an empty list, so tasks can be added to a new sub-plan without a null
        /// check.
        /// </summary>
        public DatabaseMaintenanceSubPlan()
        {
            this.Tasks = new List<DatabaseMaintenanceTask>();
        }
    }
}
