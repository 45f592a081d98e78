/*
 * Builds a Master Services Agreement as a Word document. It loads an embedded template, replaces
 * its placeholder tokens with provider, customer and pricing values, then appends a
 * policies-and-procedures exhibit grouped by category, followed by a closing note.
 * GenerateDocumentBytes wraps GenerateDocument and serializes its result. GenerateDocument fills
 * the template through MSAByTemplate before calling AddPoliciesAndProcedures, so the exhibit
 * paragraphs are added after the template text is filled. Failures are written to the console and
 * returned as null or an empty byte array rather than thrown.
 */
using Independentsoft.Office.Word;
using NetworkAssessment.Reports.Util;
using NetworkDetectiveHelper.Util.Appliance.DetectorPolicies;
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Text;
using System.Net.NetworkInformation;
using NetworkAssessment.Reports;
using Independentsoft.Office.Word;
using NetworkAssessment.Reports.Util;
using ComplianceMonitor.Core;

namespace NetworkAssessment.Reports.ServicePlanReports
{
    /// <summary>
    /// A Master Services Agreement report built from a Word template.
    /// </summary>
    public static class MasterServicesAgreementReport
    {
        /// <summary>
        /// Generate Master Services Agreement Report as a Word file.
        /// </summary>
        public static byte[] GenerateDocumentBytes(
            string mspName,
            string mspState,
            string mspAddress,
            string customerName,
            string customerAddress,
            decimal ratePerMonth,
            decimal additionalHourlyRate,
            decimal hoursPerMonth,
            decimal totalProjectCost,
            string effectiveDate,
            List<DetectorPolicy> policies,
            string currencySymbol)
        {
            // Exceptions from generation or from GetBytes are caught here, so callers receive an
            // empty array and never an exception or null.
            try
            {
                //File handling
              WordDocument theDocument = GenerateDocument(
                    mspName,
                    mspState,
                    mspAddress,
                    customerName,
                    customerAddress,
                    ratePerMonth,
                    additionalHourlyRate,
                    hoursPerMonth,
                    totalProjectCost,
                    effectiveDate,
                    policies,
                    currencySymbol);

                // GenerateDocument returns null after its own failure, so both failure paths reach
                // the caller as the same empty array.
                if (theDocument != null)
                    return theDocument.GetBytes();
                else
                    return new byte[0];
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error Generating Master Service Agreement Report");
                Console.WriteLine(ex.Message);
                return new byte[0];
            }
        }

        /// <summary>
        /// Wraps the template bytes in a MemoryStream, opens it as a Word document and swaps each
        /// X-delimited token for its value. Decimals use ToString() with no fixed format, so their
        /// scale and the current culture decide the text. For example, "$" with 1500.50m gives
        /// "$1500.50".
        /// </summary>
        public static WordDocument MSAByTemplate(byte[] docTemplate, string themspName, string themspState, string themspAddress, 
        string thecustomerName, string thecustomerAddress, decimal theratePerMonth, decimal theadditionalHourlyRate, 
        decimal thehoursPerMonth, decimal thetotalProjectCost, string theeffectiveDate, string thecurrencySymbol)
          {
             var ms = new MemoryStream(docTemplate);
             WordDocument fromTemplate = new WordDocument(ms);

             // These locals only rename the parameters, and the values pass through unchanged.
             string mspName = themspName;
             string mspState = themspState;
             string mspAddress = themspAddress;
             string customerName = thecustomerName;
             string customerAddress = thecustomerAddress;
             decimal ratePerMonth = theratePerMonth;
             decimal additionalHourlyRate = theadditionalHourlyRate;
             decimal hoursPerMonth = thehoursPerMonth;
             decimal totalProjectCost = thetotalProjectCost;
             string effectiveDate = theeffectiveDate;
             string currencySymbol = thecurrencySymbol;

             // The effective date is inserted exactly as given, with no parsing or reformatting.
             // Tokens must match the template text exactly.
             fromTemplate.Replace("XeffectiveDateX", effectiveDate);
             fromTemplate.Replace("XmspNameX", mspName);
             fromTemplate.Replace("XmspStateX", mspState);
             fromTemplate.Replace("XmspAddressX", mspAddress);
             fromTemplate.Replace("XcustomerNameX", customerName);
             fromTemplate.Replace("XcustomerAddressX", customerAddress);
             fromTemplate.Replace("XratePerMonthX", currencySymbol + ratePerMonth.ToString());
             fromTemplate.Replace("XadditionalHourlyRateX", currencySymbol + additionalHourlyRate.ToString());
             fromTemplate.Replace("XhoursPerMonthX", hoursPerMonth.ToString());
             fromTemplate.Replace("XtotalProjectCostX", currencySymbol + totalProjectCost.ToString());

             return fromTemplate;
          } 


        /// <summary>
        /// Writes the policy name as a centered, bold, 18-point Arial paragraph.
        /// </summary>
        private static void AddPolicyTitleParagraph(WordDocument document, DetectorPolicy policy)
        {
            try
            {
                // A failure here is only logged, so the caller goes on to add the description and
                // the remaining policies.
                OfficeApiUtil.AddParagraph(document, policy.Name, HorizontalAlignmentType.Center, "Arial", 18, true, false, false);
            }
            catch (Exception ex) // don't die, just delete paragraph and carry on
            {
                Console.WriteLine(ex.Message);
            }
        }


        /// <summary>
        /// Adds a blank, centered Arial paragraph, used as vertical spacing between exhibit
        /// sections.
        /// </summary>
        public static void AddEmptyParagraphArial(WordDocument doc)
        {
            OfficeApiUtil.AddParagraph(doc, "", HorizontalAlignmentType.Center, "Arial", 18, false, false, false);
        }

        private static void AddPoliciesAndProcedures(WordDocument document, List<DetectorPolicy> policies)
        {
            // It's possible for the report filter to filter out all of the policies.  If that happens don't 
            // add the policies and procedures section.
            try
            {
                // Maps each category to its policy types. GroupBy keeps the original list order
                // inside each group. An empty list yields an empty dictionary, so no section is
                // added. A null list throws and lands in the catch below.
                var catDict = policies.GroupBy(p => p.Category)
                              .OrderBy(p => p.Key)
                              .ToDictionary(p => p.Key, p => p.Select(x => x.PolicyType).ToList());

                // The original ordering of policy types, used as the sort key below.
                var policyTypes = policies.Select(p => p.PolicyType).ToList();

                foreach (var category in catDict.Keys.OrderBy(c => c))
                {
                    bool categoryProcessed = false;
                    // Sorting by IndexOf keeps the types in their first-appearance order in the
                    // input list. Duplicate types share the same index, so they tie.
                    foreach (var policyType in catDict[category].OrderBy(p => policyTypes.IndexOf(p)))
                    {
                        // The lookup is by type, so where several policies share a type, each of
                        // those entries prints the first such policy.
                        var policy = policies.FirstOrDefault(p => p.PolicyType == policyType);

                        if (policy != null)
                        {
                            // The category heading is written once per category, just before its
                            // first policy, preceded by a blank line.
                            if (!categoryProcessed)
                            {
                                AddEmptyParagraphArial(document);
                                var categoryName = ServicePlanCatalogReport.GetPolicyCategoryName((category));
                                OfficeWordAPIUtil.AddParagraph(
                                    9, document, categoryName, HorizontalAlignmentType.Center, true, true, true);
                                categoryProcessed = true;
                            }

                            AddEmptyParagraphArial(document);
                            AddPolicyTitleParagraph(document, policy);

                            /* Use the catalog description over the edited description for the report. */
                            var description = (!String.IsNullOrWhiteSpace(policy.CatalogDescription)) ?
                                policy.CatalogDescription : policy.Description;
                            // Falls back to the edited Description only when CatalogDescription is
                            // null, empty or whitespace.
                            OfficeApiUtil.AddParagraph(document, description, HorizontalAlignmentType.Center, "Arial", 18, false, false, false);
                        }
                    }
                }



            }
            catch (Exception ex)
            {
                // Any failure ends the rest of the exhibit, but paragraphs already added stay in
                // the document.
                Console.WriteLine(ex.Message);
            }
        }


        /// <summary>
        /// Returns a Master Services Agreement Report as a Document.
        /// </summary>
        public static WordDocument GenerateDocument(
            string mspName,
            string mspState,
            string mspAddress,
            string customerName,
            string customerAddress,
            decimal ratePerMonth,
            decimal additionalHourlyRate,
            decimal hoursPerMonth,
            decimal totalProjectCost,
            string effectiveDate,
            List<DetectorPolicy> policies,
            string currencySymbol)
        {
            try
            {
                // This blank document is replaced on the next statement by the template-based one,
                // which is the one returned.
                WordDocument document = new WordDocument();

                // The template comes from the embedded BasicMSA resource, with all tokens filled
                // in before any paragraphs are added.
                document = MSAByTemplate(Properties.Resources.BasicMSA, mspName, mspState, mspAddress, customerName, customerAddress,
                ratePerMonth, additionalHourlyRate, hoursPerMonth, totalProjectCost, effectiveDate, currencySymbol);

                // Runs only after the template is filled, so the exhibit content follows the
                // agreement text.
                AddPoliciesAndProcedures(document, policies);

                    //Final page
                    AddEmptyParagraphArial(document);
                    // Three blank paragraphs in total separate the exhibit from the closing note.
                    AddEmptyParagraphArial(document);
                    AddEmptyParagraphArial(document);
                    string SummaryNote = @"*In the Policies and Procedure exhibit the word ""you"" is used, in general, to mean either somebody designated to receive email notices and alerts inside of the customer's organization or at the MSSP depending on how the equipment and software are set - up and configured."; 
                    // The note uses 16-point text, smaller than the 18 points used in the exhibit.
                    OfficeApiUtil.AddParagraph(document, SummaryNote, HorizontalAlignmentType.Center, "Arial", 16, false, false, false);

                return document;
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error Generating Master Service Agreement Report");
                Console.WriteLine(ex.Message);
                // Null signals failure to GenerateDocumentBytes, which turns it into an empty
                // array.
                return null;
            }
        }
    }
}
