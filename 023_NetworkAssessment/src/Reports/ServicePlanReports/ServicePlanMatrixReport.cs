/*
 * Builds a bare Word document holding only the service plan matrix tables. It applies catalog
 * styles but sets no cover, headers or margins. Both builders keep plans whose Name is in
 * visiblePlanNames, but policy order comes from SortPolicies over the full plan list, so
 * visibility does not change the ordering. GenerateDocument writes the policy table and the report
 * task table; the portal variant writes only the policy table, and its byte wrapper returns an
 * empty array for a null document.
 */
using Independentsoft.Office.Word;
using NetworkAssessment.Site.Data.Detector;
using NetworkDetectiveHelper.Util.Appliance.DetectorPolicies;
using System;
using System.Collections.Generic;

namespace NetworkAssessment.Reports.ServicePlanReports
{
    public static class ServicePlanMatrixReport
    {
        public static WordDocument GenerateDocument(List<ServicePlan> servicePlans, List<string> visiblePlanNames, List<DetectorPolicy> allPolicies, string catalogName = "")
        {
            try
            {
                // A null or empty plan list returns null before anything is built. A null
                // visiblePlanNames with at least one plan throws, and the catch also turns that
                // into null.
                if (servicePlans == null || servicePlans.Count == 0)
                {
                    return null;
                }

                List<ServicePlan> visibleServicePlans = new List<ServicePlan>();
                foreach (ServicePlan servicePlan in servicePlans)
                {
                    if (visiblePlanNames.Contains(servicePlan.Name))
                    {
                        visibleServicePlans.Add(servicePlan);
                    }
                }

                List<DetectorPolicy> policies = ServicePlanHelper.SortPolicies(allPolicies, servicePlans);
               
                WordDocument document = new WordDocument();
                document.StyleDefinitions = ServicePlanHelper.CreatePlanCatalogStyles();
                
                // Passes true where the catalog passes false to the same call. The report task
                // table follows every time, whether or not any plan has tasks.
                ServicePlanHelper.AddPolicyTable(document, policies, visibleServicePlans, true, catalogName);
                ServicePlanHelper.AddReportTaskTable(document, visibleServicePlans, true);

                return document;
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error Generating Service Plan Matrix Report");
                Console.WriteLine(ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Returns a zero-length array when the portal document is null (for example, when there
        /// are no plans) or when anything throws.
        /// </summary>
        public static byte[] GenerateDocumentBytesPortal(List<ServicePlan> servicePlans, List<string> visiblePlanNames, List<DetectorPolicy> allPolicies, string catalogName = "")
        {
            try
            {
                WordDocument doc = GenerateDocumentPortal(servicePlans, visiblePlanNames, allPolicies, catalogName);
                if (doc != null)
                {
                    return doc.GetBytes();
                }
                return new byte[0];
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error Generating Service Plan Matrix Report");
                Console.WriteLine(ex.Message);
                return new byte[0];

            }
        }

        /// <summary>
        /// Uses the same filtering and policy ordering as GenerateDocument, but writes only the
        /// policy table.
        /// </summary>
        public static WordDocument GenerateDocumentPortal(List<ServicePlan> servicePlans, List<string> visiblePlanNames, List<DetectorPolicy> allPolicies, string catalogName = "")
        {
            try
            {
                if (servicePlans == null || servicePlans.Count == 0)
                {
                    return null;
                }

                List<ServicePlan> visibleServicePlans = new List<ServicePlan>();
                foreach (ServicePlan servicePlan in servicePlans)
                {
                    if (visiblePlanNames.Contains(servicePlan.Name))
                    {
                        visibleServicePlans.Add(servicePlan);
                    }
                }

                List<DetectorPolicy> policies = ServicePlanHelper.SortPolicies(allPolicies, servicePlans);

                WordDocument document = new WordDocument();
                document.StyleDefinitions = ServicePlanHelper.CreatePlanCatalogStyles();

                ServicePlanHelper.AddPolicyTable(document, policies, visibleServicePlans, true, catalogName);

                return document;
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error Generating Service Plan Matrix Report");
                Console.WriteLine(ex.Message);
                return null;
            }
        }
    }
}
