/*
 * A serializable container for a list of ServicePlan objects, whose constructor starts the list
 * empty rather than null.
 */
using System.Collections.Generic;

namespace NetworkAssessment.Site.Data.Detector
{
    [System.Serializable()]
    public class ServicePlanCollection
    {
        public List<ServicePlan> ServicePlans { get; set; }

        public ServicePlanCollection()
        {
            ServicePlans = new List<ServicePlan>();
        }
    }
}
