/*
 * Holds a service plan's name, descriptive text, billing figures, report tasks and the detector
 * policies or workflow actions it covers, and converts its stored policy lists to and from the
 * DetectorPolicyTypeEx enum. Callers write policies through SetPolicies, which fills both Policies
 * and PoliciesEx. They read them through GetPolicies, which uses IsSdsVersion2 to choose between
 * those two lists and WorkflowActions. Each method catches its own exceptions, writes the message
 * to the console and returns an empty list, false or null instead of throwing. A static validator
 * checks a proposed name and display name against the reserved Custom name and the existing names.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NetworkDetectiveHelper.Util.Appliance;
using NetworkDetectiveHelper.Util.Appliance.DetectorPolicies;
using NetworkDetectiveHelper.Util.Appliance.SDSWorkflow;

namespace NetworkAssessment.Site.Data.Detector
{
    [Serializable]
    public class ServicePlan : ICloneable
    {
        public const string MODIFIED_SERVICE_PLAN_SUFFIX = " (Modified)";
        /// <summary>
        /// ValidateServicePlanName rejects this name in any letter case.
        /// </summary>
        public const string CUSTOM_SERVICE_PLAN_NAME = "Custom";
        
        public string Name { get; set; }
        public string DisplayName { get; set; }
        public string Description { get; set; }
        public List<DetectorPolicyType> Policies { get; set; }
        /// <summary>
        /// Stores policy names as strings, so DetectorPolicyTypeEx values with no
        /// DetectorPolicyType counterpart can still be kept. SetPolicies writes every name here,
        /// including names that also go into Policies.
        /// </summary>
        public List<string> PoliciesEx { get; set; }
        public List<ServicePlanReportTask> ReportTasks { get; set; }
        public decimal ServicePlanMonthlyCharge { get; set; }
        public decimal AdditionalHourlyBillingRate { get; set; }
        public decimal HoursPerMonthIncluded { get; set; }
        public decimal EmergencyAuthorizedLimit { get; set; }
        public List<NetworkDetectiveHelper.Util.Appliance.SDSWorkflow.WorkflowAction> WorkflowActions { get; set; }
        public bool IsSdsVersion2 { get; set; } // if true, SdsPolicies will be retrieved from the WorkflowActions otherwise SdsPolicies will be retrieved from the Policies

        /// <summary>
        /// Every list starts empty rather than null and every text property starts as an empty
        /// string. The four billing properties get fixed default amounts that callers may
        /// overwrite.
        /// </summary>
        public ServicePlan()
        {
            Name = "";
            DisplayName = "";
            Description = "";
            Policies = new List<DetectorPolicyType>();
            PoliciesEx = new List<string>();
            ReportTasks = new List<ServicePlanReportTask>();
            WorkflowActions = new List<WorkflowAction>();

            ServicePlanMonthlyCharge = 500;
            AdditionalHourlyBillingRate = 150;
            HoursPerMonthIncluded = 2;
            EmergencyAuthorizedLimit = 1000;
        }

        /// <summary>
        /// Both helpers already catch their own errors, so this catch is a second guard that also
        /// returns an empty list.
        /// </summary>
        public List<DetectorPolicyTypeEx> GetPolicies()
        {
            try
            {
                return IsSdsVersion2 ? GetPoliciesSdsVersion2() : GetPoliciesSdsVersion1();
            }
            catch(Exception ex)
            {
                Console.WriteLine(ex.Message);
                return new List<DetectorPolicyTypeEx>();
            }
        }

        /// <summary>
        /// Merges Policies and PoliciesEx by enum name. Each entry is converted through its string
        /// name and kept only if DetectorPolicyTypeEx defines that name, so unknown names are
        /// dropped without error. SetPolicies stores a shared name in both lists, so the merge sees
        /// it twice until Distinct removes the copy. For example, Policies [A] and PoliciesEx [A,
        /// B] merge to [A, A, B] and come back as [A, B].
        /// </summary>
        private List<DetectorPolicyTypeEx> GetPoliciesSdsVersion1()
        {
            try
            {
                List<DetectorPolicyTypeEx> policies = new List<DetectorPolicyTypeEx>();

                if(Policies != null)
                {
                    foreach(DetectorPolicyType type in Policies)
                    {
                        string typeNameStr = type.ToString();
                        if(Enum.IsDefined(typeof(DetectorPolicyTypeEx), typeNameStr))
                        {
                            policies.Add((DetectorPolicyTypeEx) Enum.Parse(typeof(DetectorPolicyTypeEx), typeNameStr));
                        }
                    }
                }

                if(PoliciesEx != null)
                {
                    foreach(string typeNameStr in PoliciesEx)
                    {
                        if(Enum.IsDefined(typeof(DetectorPolicyTypeEx), typeNameStr))
                        {
                            policies.Add((DetectorPolicyTypeEx) Enum.Parse(typeof(DetectorPolicyTypeEx), typeNameStr));
                        }
                    }
                }

                return policies.Distinct().ToList();
            }
            catch(Exception ex)
            {
                Console.WriteLine(ex.Message);
                return new List<DetectorPolicyTypeEx>();
            }
        }

        /// <summary>
        /// Derives policies from the workflow actions instead of the stored lists. Each action's
        /// alert type is looked up in the factory's alert-type map, and an action whose alert type
        /// has no entry adds nothing. Actions that map to the same policy collapse to one entry
        /// through Distinct.
        /// </summary>
        private List<DetectorPolicyTypeEx> GetPoliciesSdsVersion2()
        {
            try
            {
                List<DetectorPolicyTypeEx> policies = new List<DetectorPolicyTypeEx>();

                Dictionary<AlertType, DetectorPolicy> policyLookupByAlertType = DetectorPolicyFactory.GetPolicyLookupByAlertType();

                if(WorkflowActions != null)
                {
                    foreach(WorkflowAction action in WorkflowActions)
                    {
                        AlertType alertType = action.GetAlertType();
                        if(policyLookupByAlertType.ContainsKey(alertType))
                        {
                            policies.Add(policyLookupByAlertType[alertType].PolicyType);
                        }
                    }
                }

                return policies.Distinct().ToList();
            }
            catch(Exception ex)
            {
                Console.WriteLine(ex.Message);
                return new List<DetectorPolicyTypeEx>();
            }
        }

        /// <summary>
        /// A null argument leaves both lists unchanged, while an empty list clears them. Every name
        /// goes into PoliciesEx, and also into Policies when DetectorPolicyType defines the same
        /// name, so after this call Policies is a subset of PoliciesEx. WorkflowActions is left as
        /// it is, and it alone feeds GetPolicies when IsSdsVersion2 is true.
        /// </summary>
        public void SetPolicies(List<DetectorPolicyTypeEx> policies)
        {
            try
            {
                if(policies == null) return;

                List<DetectorPolicyType> dpts = new List<DetectorPolicyType>();
                List<string> dpExs = new List<string>();

                foreach(DetectorPolicyTypeEx policy in policies)
                {
                    string typeNameStr = policy.ToString();
                    if(Enum.IsDefined(typeof(DetectorPolicyType), typeNameStr))
                    {
                        dpts.Add((DetectorPolicyType) Enum.Parse(typeof(DetectorPolicyType), typeNameStr));
                    }
                    dpExs.Add(typeNameStr);
                }
                // Both lists are replaced only after the loop completes, so an exception partway
                // through keeps the previous lists.
                Policies = dpts.Distinct().ToList();
                PoliciesEx = dpExs.Distinct().ToList();
            }
            catch(Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Checks run in order, and the first failure returns false with a message and a title for
        /// display; on success both out values are empty strings. Names are trimmed first, and the
        /// reserved-name and duplicate checks ignore case, so " gold " is rejected when "Gold"
        /// already exists. A null name is reported as missing. A null display name makes Trim
        /// throw, and the catch then reports the exception text under the title Exception.
        /// </summary>
        public static bool ValidateServicePlanName(string servicePlanName, 
                                                   string servicePlanDisplayName,
                                                   List<string> existingServicePlanNames, 
                                                   out string errorMessage, 
                                                   out string errorTitle)
        {
            try
            {
                if(servicePlanName == null)
                {
                    errorMessage = "Please enter a Service Plan name";
                    errorTitle   = "Missing Service Plan Name";
                    return false;
                }

                servicePlanName        = servicePlanName.Trim();
                servicePlanDisplayName = servicePlanDisplayName.Trim();

                if(servicePlanName.Length == 0)
                {
                    errorMessage = "Please enter a Service Plan name";
                    errorTitle   = "Missing Service Plan Name";
                    return false;
                }

                if(servicePlanDisplayName.Length == 0)
                {
                    errorMessage = "Please enter a Service Plan display name";
                    errorTitle   = "Missing Service Plan Display Name";
                    return false;
                }

                if(string.Compare(servicePlanName, CUSTOM_SERVICE_PLAN_NAME, true) == 0)
                {
                    errorMessage = "Custom is a reserved Service Plan name";
                    errorTitle   = "Invalid Service Plan Name";
                    return false;
                }

                // A null list of existing names skips the duplicate check instead of failing.
                if(existingServicePlanNames != null && existingServicePlanNames.Any(sp => string.Compare(sp, servicePlanName, true) == 0))
                {
                    errorMessage = "A Service Plan with the same name already exists";
                    errorTitle   = "Name Already Exists";
                    return false;
                }

                errorMessage = "";
                errorTitle   = "";
                return true;
            }
            catch(Exception ex)
            {
                Console.WriteLine(ex.Message);
                errorMessage         = ex.Message;
                errorTitle           = "Exception";
                return false;
            }
        }

        /// <summary>
        /// When Name is null, empty or white space, falls back to Object.ToString, which returns
        /// the type's full name, so the result is never blank.
        /// </summary>
        public override string ToString()
        {
            if (string.IsNullOrWhiteSpace(Name))
            {
                return base.ToString();
            }
            
            return Name;
        }

        #region ICloneable Members
        /// <summary>
        /// Policies pass through the original's GetPolicies and the copy's SetPolicies. For an SDS
        /// version 2 plan, the clone's Policies and PoliciesEx are therefore filled from the
        /// original's workflow actions. Report tasks and workflow actions are rebuilt with their
        /// copy constructors, so the clone's lists hold new objects rather than the original ones.
        /// </summary>
        public object Clone()
        {
            try
            {
                ServicePlan other = new ServicePlan();

                other.Name = Name;
                other.SetPolicies(GetPolicies());
                if (ReportTasks != null)
                {
                    foreach (ServicePlanReportTask tempReportType in ReportTasks)
                    {
                        other.ReportTasks.Add(new ServicePlanReportTask(tempReportType));
                    }
                }
                if (WorkflowActions != null)
                {
                    foreach (WorkflowAction tempWorkflowAction in WorkflowActions)
                    {
                        other.WorkflowActions.Add(new WorkflowAction(tempWorkflowAction));
                    }
                }

                other.IsSdsVersion2 = IsSdsVersion2;

                return other;
            }
            catch(Exception ex)
            {
                // Any failure returns null rather than a partial copy, so callers that cast the
                // result must check for null.
                Console.WriteLine(ex.Message);
                return null;
            }
        }
        #endregion ICloneable Members
    }
}
