using System;
using System.Collections.Generic;
using NetworkDetectiveHelper.Util.Appliance.SDSWorkflow;

namespace NetworkDetectiveHelper.Util.Appliance.DetectorPolicies
{
    /// <summary>Policy types as a service plan first stored them; every name is also a DetectorPolicyTypeEx.</summary>
    public enum DetectorPolicyType
    {
        ABDSScan
    }

    /// <summary>All policy types, named as in a site's applied policies (PlusAlerts.AppliedPoliciesEx).</summary>
    public enum DetectorPolicyTypeEx
    {
        ABDSScan
    }

    public class DetectorPolicy
    {
        public DetectorPolicyTypeEx PolicyType { get; set; }
        public string Name { get; set; }
        public string Category { get; set; }
        public string Description { get; set; }
        public string CatalogDescription { get; set; }

        public override string ToString()
        {
            return Name;
        }
    }

    public static class DetectorPolicyFactory
    {
        /// <summary>One policy per type; a workflow alert of the same name raises it.</summary>
        public static Dictionary<AlertType, DetectorPolicy> GetPolicyLookupByAlertType()
        {
            var lookup = new Dictionary<AlertType, DetectorPolicy>();
            foreach (DetectorPolicyTypeEx type in Enum.GetValues(typeof(DetectorPolicyTypeEx)))
            {
                if (Enum.TryParse(type.ToString(), out AlertType alertType))
                {
                    lookup[alertType] = new DetectorPolicy { PolicyType = type, Name = type.ToString(), Category = "", Description = "", CatalogDescription = "" };
                }
            }
            return lookup;
        }
    }
}

namespace NetworkDetectiveHelper.Util.Appliance.SDSWorkflow
{
    public enum AlertType
    {
        ABDSScan
    }

    /// <summary>A step of a service plan's workflow, started by one alert type.</summary>
    [Serializable]
    public class WorkflowAction
    {
        public AlertType AlertType { get; set; }

        public WorkflowAction()
        {
        }

        public WorkflowAction(WorkflowAction other)
        {
            AlertType = other.AlertType;
        }

        public AlertType GetAlertType()
        {
            return AlertType;
        }
    }
}
