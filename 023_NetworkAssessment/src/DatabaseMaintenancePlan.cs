/*
 * Describes a maintenance plan that owns a list of sub-plans and is serialized as a data contract.
 * GetDatabaseMaintenanceSubPlanById searches that list for one entry by its Id.
 */
namespace NetworkAssessment
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [Serializable]
    [DataContract(Name = "DatabaseMaintenancePlan",
                         Namespace = "http://www.evlatro.com")]
    [KnownType(typeof(DatabaseMaintenanceSubPlan))]
    [KnownType(typeof(DatabaseMaintenanceSubPlan))]
    public class DatabaseMaintenancePlan
    {
        [DataMember]
        public string Id { get; set; }
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string Description { get; set; }
        [DataMember]
        public DateTime LastRun { get; set; }
        [DataMember]
        public List<DatabaseMaintenanceSubPlan> SubPlans { get; set; }

        /// <summary>
        /// SubPlans starts as an empty list, so a newly built plan can be searched or filled at
        /// once without a null check.
        /// </summary>
        public DatabaseMaintenancePlan()
        {
            this.SubPlans = new List<DatabaseMaintenanceSubPlan>();
        }

        public DatabaseMaintenanceSubPlan GetDatabaseMaintenanceSubPlanById(string id)
        {
            DatabaseMaintenanceSubPlan result = null;

            // A null id returns null at once, before the braces are added below.
            if (id == null)
            {
                return result;
            }

            // Callers pass the id without braces, and the stored Id is expected to carry them.
            // Both sides are upper-cased, so "ab12" matches a stored "{AB12}". The first match
            // wins, and null is returned when nothing matches.
            id = "{" + id + "}";

            foreach (DatabaseMaintenanceSubPlan s in SubPlans)
            {
                if (s.Id.ToUpper() == id.ToUpper())
                {
                    result = s;
                    break;
                }
            }

            return result;
        }
    }
}
