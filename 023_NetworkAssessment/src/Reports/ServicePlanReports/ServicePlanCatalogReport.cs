/*
 * Builds the service plan catalog as a Word document. Plans are filtered to the visible names and
 * policies are ordered by ServicePlanHelper.SortPolicies. The body is then written in sequence:
 * cover, table of contents, introduction, plan matrix, optional report task table, policies and
 * procedures, and an optional reports section. The table of contents links to sections by bookmark
 * name, so each anchor string passed to CreateTableOfContentParagraph must equal the matching
 * AddBookmark name. Each section writer catches and logs its own exceptions, so a failing section
 * is left partial while later sections are still written.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Sections;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Site.Data.Detector;
using NetworkDetectiveHelper.Util.Appliance.DetectorPolicies;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NetworkAssessment.Reports.ServicePlanReports
{
    public static class ServicePlanCatalogReport
    {
        /// <summary>
        /// Serializes the catalog with GetBytes. A zero-length array is returned when
        /// GenerateDocument yields null or when anything throws, so callers should check Length.
        /// </summary>
        public static byte[] GenerateDocumentBytes(string catalogName, List<ServicePlan> servicePlans, List<string> visiblePlanNames, List<DetectorPolicy> allPolicies, style.IReportStyle reportStyle, Dictionary<string, Tuple<string, string>> availableReports, bool isPortal)
        {
            try
            {
                WordDocument doc = GenerateDocument(catalogName, servicePlans, visiblePlanNames, allPolicies, reportStyle, availableReports, isPortal: true);
                if (doc != null)
                {
                    return doc.GetBytes();
                }
                return new byte[0];
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error Generating Service Plan Catalog Report");
                Console.WriteLine(ex.Message);
                return new byte[0];

            }
        }

        /// <summary>
        /// Returns the finished document, or null when a step outside the section writers throws.
        /// The supplied reportStyle is changed in place (placeholders, run date, report name), so
        /// that instance keeps those values after the call.
        /// </summary>
        public static WordDocument GenerateDocument(string catalogName, List<ServicePlan> servicePlans, List<string> visiblePlanNames, List<DetectorPolicy> allPolicies, style.IReportStyle reportStyle, Dictionary<string, Tuple<string, string>> availableReports, bool isPortal = false)
        {
            try
            {
                // A plan is visible when its Name, not its DisplayName, is in visiblePlanNames.
                // List.Contains compares exactly and case-sensitively, and visible plans keep the
                // order of servicePlans.
                List<ServicePlan> visibleServicePlans = new List<ServicePlan>();
                List<string> visibleServicePlanNames = new List<string>();
                foreach (ServicePlan servicePlan in servicePlans)
                {
                    if (visiblePlanNames.Contains(servicePlan.Name))
                    {
                        visibleServicePlans.Add(servicePlan);

                        string name = !string.IsNullOrEmpty(servicePlan.DisplayName) ? servicePlan.DisplayName : servicePlan.Name;
                        visibleServicePlanNames.Add(name);
                    }
                }


                // Ordering is derived from the visible plans only. This one list drives both the
                // plan matrix and the policies section, so both show policies in the same order.
                List<DetectorPolicy> policies = ServicePlanHelper.SortPolicies(allPolicies, visibleServicePlans);

                // Literal bracketed placeholders go on the cover instead of real names. RunDate is
                // the local date in the current culture's short format.
                reportStyle.PreparedBy = "[PREPAREDBY]";
                reportStyle.PreparedFor = "[PREPAREDFOR]";
                reportStyle.RunDate = DateTime.Now.ToShortDateString();

                // Margins are attached to the first section before any content exists. The style
                // and numbering definitions are installed before any paragraph naming a style such
                // as Heading 1 is written.
                WordDocument document = new WordDocument();
                PageMargins margins = OfficeWordAPIUtil.Margins;
                Section firstSection = new Section();
                firstSection.PageMargins = margins;
                document.Body.Section = firstSection;

                document.StyleDefinitions = ServicePlanHelper.CreatePlanCatalogStyles();
                document.NumberingDefinitions = ServicePlanHelper.CreateListStyles();

                // ReportName is set on the style before the headers, footers and cover table are
                // built from that same style object.
                reportStyle.ReportName = new List<string>() { catalogName, "Service Plan Catalog" };
                reportStyle.SetHeadersAndFooters(document, catalogName, "Service Plan Catalog");
                reportStyle.AddCoverTable(document);

                ServicePlanHelper.RemoveFieldsForServicePlan(document, reportStyle);

                OfficeApiUtil.AddPageBreak(document);

                AddCatalogTableOfContents(document);
                OfficeApiUtil.AddPageBreak(document);

                // Each bookmark name here must equal the anchor given for the same section in
                // AddCatalogTableOfContents; renaming only one side breaks that entry's link.
                OfficeApiUtil.AddBookmark("Introduction", document);
                AddCatalogIntroduction(document);
                OfficeApiUtil.AddPageBreak(document);

                OfficeApiUtil.AddBookmark("PlanMatrix", document);
                OfficeApiUtil.AddParagraph(document, "Plan Matrix", "Heading 1");
                OfficeApiUtil.AddEmptyParagraph(document);
                // Passes false where ServicePlanMatrixReport passes true to the same call.
                ServicePlanHelper.AddPolicyTable(document, policies, visibleServicePlans, false, catalogName);
                OfficeApiUtil.AddPageBreak(document);

                // Outside portal mode the task table is added only when at least one visible plan
                // has a report task. A catalog with no tasks therefore gets neither an empty table
                // nor an extra page break.
                if (!isPortal)
                {
                    if (visibleServicePlans.SelectMany(sp => sp.ReportTasks).Count() > 0)
                    {
                        ServicePlanHelper.AddReportTaskTable(document, visibleServicePlans, false);
                        OfficeApiUtil.AddPageBreak(document);
                    }
                }

                OfficeApiUtil.AddBookmark("PoliciesAndProcedures", document);
                AddPoliciesAndProcedures(document, visibleServicePlans, policies);

                // The page break sits inside this check, so portal output ends right after the
                // policies section with no trailing break.
                if (!isPortal)
                {
                    OfficeApiUtil.AddPageBreak(document);
                    OfficeApiUtil.AddBookmark("Reports", document);
                    AddCatalogReports(document, visibleServicePlans, availableReports);
                }

                return document;
            }
            catch (Exception ex)
            {
                // Exceptions raised directly here, such as enumerating a null servicePlans list,
                // are logged and turned into a null document.
                Console.WriteLine("Error Generating Service Plan Catalog Report");
                Console.WriteLine(ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Writes fixed level-0 entries, each pairing a visible title with the bookmark anchor that
        /// GenerateDocument places at the start of that section.
        /// </summary>
        private static void AddCatalogTableOfContents(WordDocument document)
        {
            try
            {
                OfficeApiUtil.AddParagraph(document, "Table of Contents", "Heading 1");
                OfficeApiUtil.AddEmptyParagraph(document);


                Paragraph introduction = ServicePlanHelper.CreateTableOfContentParagraph("Introduction", "Introduction", 0);
                document.Body.Add(introduction);

                Paragraph matrix = ServicePlanHelper.CreateTableOfContentParagraph("Plan Matrix", "PlanMatrix", 0);
                document.Body.Add(matrix);

                Paragraph policies = ServicePlanHelper.CreateTableOfContentParagraph("Policies and Procedures", "PoliciesAndProcedures", 0);
                document.Body.Add(policies);


                Paragraph reports = ServicePlanHelper.CreateTableOfContentParagraph("Reports", "Reports", 0);
                document.Body.Add(reports);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Writes fixed introduction text with one empty paragraph after each block except the
        /// last, where GenerateDocument follows with a page break instead.
        /// </summary>
        private static void AddCatalogIntroduction(WordDocument document)
        {
            try
            {
                OfficeApiUtil.AddParagraph(document, "Introduction", "Heading 1");
                OfficeApiUtil.AddEmptyParagraph(document, 1);

                OfficeApiUtil.AddParagraph(document, "This catalog contains our recommended Service Plan offerings for your business.  Each Service Plan is comprised of a number of tasks that our company will be responsible for implementing and managing on an ongoing basis.  If needed, our technicians will install and support any underlying technology, so that we can perform the agreed upon policies & procedures and deliver any applicable reporting to your business.", "Normal");
                OfficeApiUtil.AddEmptyParagraph(document, 1);

                OfficeApiUtil.AddParagraph(document, "For easy comparison, we've included a Plan Matrix that summarizes the differences between the plans.  Following the Plan Matrix you will find detailed explanations and additional information for each plan that describes the deliverables and why they are of benefit to your company.", "Normal");
                OfficeApiUtil.AddEmptyParagraph(document, 1);

                OfficeApiUtil.AddParagraph(document, "For certain potential security issues that we uncover, you will be alerted via an email notification that may require your input before we perform further investigation or engage in any remediation work.  Sometimes potential security issues are actually \"false positives\" and can be ignored.  We may require your cooperation and response with these as well.", "Normal");
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Writes one block per policy under its category heading, and leaves out any policy that
        /// no visible plan contains.
        /// </summary>
        private static void AddPoliciesAndProcedures(WordDocument document, List<ServicePlan> visibleServicePlans, List<DetectorPolicy> policies)
        {
            try
            {
                OfficeApiUtil.AddParagraph(document, "Policies and Procedures", "Heading 1");

                // Groups policy types by category. Keys are sorted again in the loop below because
                // dictionary enumeration order is not guaranteed.
                Dictionary<string, List<DetectorPolicyTypeEx>> policyCategoryTypes = policies
                    .GroupBy(p => p.Category, p => p.PolicyType)
                    .OrderBy(p => p.Key)
                    .ToDictionary(p => p.Key, p => p.ToList());

                // Flat list of types in SortPolicies order; IndexOf ranks each type by its first
                // occurrence. For example, with policies [A in Computers, B in Network, C in
                // Computers], the Computers block lists A before C.
                List<DetectorPolicyTypeEx> policyTypes = policies
                    .Select(p => p.PolicyType)
                    .ToList();

                foreach (string categoryKey in policyCategoryTypes.Keys.OrderBy(c => c))
                {
                    bool displayedHeader = false;
                    foreach (DetectorPolicyTypeEx policyType in policyCategoryTypes[categoryKey].OrderBy(p => policyTypes.IndexOf(p)))
                    {
                        // The first policy carrying this type supplies the name and description
                        // shown.
                        DetectorPolicy policy = policies.FirstOrDefault(p => p.PolicyType == policyType);

                        if (policy != null)
                        {
                            // A plan includes the policy when GetPolicies contains its type. A
                            // policy in no visible plan is skipped before anything is written for
                            // it.
                            List<ServicePlan> servicePlansWithPolicy = visibleServicePlans.Where(sp => sp.GetPolicies().Contains(policy.PolicyType)).ToList();

                            if (servicePlansWithPolicy.Count == 0)
                            {
                                continue;
                            }

                            // The category heading is written with the first included policy, so a
                            // category with no included policies gets no heading at all.
                            if (!displayedHeader)
                            {
                                OfficeApiUtil.AddEmptyParagraph(document);

                                string policyCategoryName = GetPolicyCategoryName(categoryKey);

                                OfficeApiUtil.AddParagraph(document, policyCategoryName, "Heading 3");
                                displayedHeader = true;
                            }

                            OfficeApiUtil.AddEmptyParagraph(document);

                            AddPolicyTitleParagraph(document, policy, servicePlansWithPolicy);

                            // CatalogDescription is used unless it is null, empty or whitespace;
                            // otherwise the general Description is shown.
                            string description = !string.IsNullOrWhiteSpace(policy.CatalogDescription) ? policy.CatalogDescription : policy.Description;

                            OfficeApiUtil.AddParagraph(document, description, "Normal");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Lists each report named by the visible plans' report tasks once. Each entry shows the
        /// plans that include it and a description taken from availableReports.
        /// </summary>
        private static void AddCatalogReports(WordDocument document, List<ServicePlan> visibleServicePlans, Dictionary<string, Tuple<string, string>> availableReports)
        {
            try
            {
                OfficeApiUtil.AddParagraph(document, "Reports", "Heading 1");
                OfficeApiUtil.AddEmptyParagraph(document);

                // First pass: maps each report name to the display names of the plans whose tasks
                // list it. Names come from splitting Reports on commas without trimming, so "X-A"
                // and " X-A" become separate keys.
                Dictionary<string, List<string>> reportNameServicePlanMap = new Dictionary<string, List<string>>();

                foreach (ServicePlan servicePlan in visibleServicePlans)
                {
                    foreach (ServicePlanReportTask reportTask in servicePlan.ReportTasks)
                    {
                        string[] reportNames = reportTask.Reports.Split(',');

                        foreach (string reportName in reportNames)
                        {
                            if (!reportNameServicePlanMap.ContainsKey(reportName))
                            {
                                reportNameServicePlanMap.Add(reportName, new List<string>());
                            }

                            // DisplayName is used when it is non-empty, otherwise Name, the same
                            // rule the policy titles follow.
                            string name = !string.IsNullOrEmpty(servicePlan.DisplayName) ? servicePlan.DisplayName : servicePlan.Name;
                            reportNameServicePlanMap[reportName].Add(name);
                        }
                    }
                }

                // The second pass walks the same tasks in the same plan order, so every name met
                // here is already a key in the map.
                List<ServicePlanReportTask> reportTasks = visibleServicePlans.SelectMany(sp => sp.ReportTasks).ToList();

                List<string> displayedReports = new List<string>();
                // Example: Gold has the task "R-Audit,R-Risk" and Silver has "R-Audit". R-Audit is
                // printed with " (Gold, Silver)", then R-Risk with " (Gold)". Silver's R-Audit is
                // skipped because displayedReports already holds it.
                foreach (ServicePlanReportTask reportTask in reportTasks)
                {
                    string[] reportNames = reportTask.Reports.Split(',');
                    foreach (string reportName in reportNames)
                    {
                        if (displayedReports.Contains(reportName))
                        {
                            continue;
                        }

                        // GetReportName supplies the display title. The raw split name is still
                        // the key for the plan map and the description lookup.
                        string productName = ServicePlanHelper.GetReportName(reportName);
                        Paragraph nameAndServicePlan = new Paragraph();

                        Run nameRow = new Run(productName);
                        nameRow.StyleName = "Normal";
                        nameRow.FontSize = 20;
                        nameRow.ComplexScriptFontSize = 20;
                        nameRow.Bold = Independentsoft.Office.ExtendedBoolean.False;

                        nameAndServicePlan.Add(nameRow);

                        Run sprow = new Run(string.Format(" ({0})", string.Join(", ", reportNameServicePlanMap[reportName])));
                        sprow.StyleName = "Normal";
                        sprow.FontSize = 20;
                        sprow.ComplexScriptFontSize = 20;
                        sprow.Italic = Independentsoft.Office.ExtendedBoolean.False;

                        nameAndServicePlan.Add(sprow);

                        document.Body.Add(nameAndServicePlan);

                        string description = GetReportDescription(reportName, availableReports);

                        Paragraph reportDescription = ServicePlanHelper.CreateStyleParagraph(description, "Normal");

                        document.Body.Add(reportDescription);

                        OfficeApiUtil.AddEmptyParagraph(document);

                        displayedReports.Add(reportName);
                    }
                }

                // When no visible plan lists any report, a single sentence is written instead of
                // leaving the section empty.
                if (displayedReports.Count == 0)
                {
                    OfficeApiUtil.AddParagraph(document, "No reports have been selected for these service plans.", "Normal");
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Builds one paragraph holding the policy name followed by the comma-separated plan names
        /// in parentheses, such as "Patch Review (Gold, Silver)".
        /// </summary>
        private static void AddPolicyTitleParagraph(WordDocument document, DetectorPolicy policy, List<ServicePlan> servicePlansWithPolicy)
        {
            try
            {
                Paragraph nameAndServicePlan = new Paragraph();

                Run nameRow = new Run(policy.Name);
                nameRow.StyleName = "Normal";
                nameRow.FontSize = 20;
                nameRow.ComplexScriptFontSize = 20;
                nameRow.Bold = Independentsoft.Office.ExtendedBoolean.False;

                nameAndServicePlan.Add(nameRow);

                List<string> servicePlanNames = new List<string>();
                foreach (ServicePlan servicePlan in servicePlansWithPolicy)
                {
                    string name = !string.IsNullOrEmpty(servicePlan.DisplayName) ? servicePlan.DisplayName : servicePlan.Name;
                    servicePlanNames.Add(name);
                }

                Run sprow = new Run(string.Format(" ({0})", string.Join(", ", servicePlanNames)));
                sprow.StyleName = "Normal";
                sprow.FontSize = 20;
                sprow.ComplexScriptFontSize = 20;
                sprow.Italic = Independentsoft.Office.ExtendedBoolean.False;

                nameAndServicePlan.Add(sprow);

                document.Body.Add(nameAndServicePlan);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Turns a category key into its heading: "Computers" becomes "Computer Policies", and any
        /// other key gets " Policies" appended, so "Network" becomes "Network Policies". String
        /// concatenation treats null as empty, so a null key yields " Policies" rather than
        /// reaching the catch.
        /// </summary>
        public static string GetPolicyCategoryName(string policyCategory)
        {
            try
            {
                if (policyCategory == "Computers")
                {
                    return "Computer Policies";
                }

                return policyCategory + " Policies";
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                return policyCategory;
            }
        }

        /// <summary>
        /// Looks up the part of the name after the first dash, preferring Item1, then Item2, then
        /// an empty string. That suffix must be at least two characters long. "Net-AB" (dash at 3,
        /// length 6, 3 &lt; 4) looks up "AB", while "Net-A" (3 &lt; 3 fails) and names without a
        /// dash return an empty string.
        /// </summary>
        private static string GetReportDescription(string fullReportName, Dictionary<string, Tuple<string, string>> availableReports)
        {
            try
            {
                int dashIndex = fullReportName.IndexOf('-');
                if (dashIndex != -1 && dashIndex < fullReportName.Length - 2)
                {
                    string reportName = fullReportName.Substring(dashIndex + 1);

                    if (availableReports.ContainsKey(reportName))
                    {
                        var reportPair = availableReports[reportName];
                        if (!string.IsNullOrEmpty(reportPair.Item1))
                        {
                            return reportPair.Item1;
                        }
                        else if (!string.IsNullOrEmpty(reportPair.Item2))
                        {
                            return reportPair.Item2;
                        }
                        else
                        {
                            return "";
                        }
                    }
                    else
                    {
                        return "";
                    }
                }

                return "";
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                return "";
            }
        }
    }
}
