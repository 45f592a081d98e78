/*
 * Builds the BDR needs worksheet, a survey of questions about backup needs and the current backup
 * setup that scans cannot answer. Generate fills in survey metadata. AddBackupInfoCategory and
 * AddCurrentBackupSolutionCategory then each build one category of topics through the shared
 * survey helper and append it, so the categories appear in that order as c1 then c2. Afterwards
 * every topic is marked mandatory, the survey is kept non-empty and section numbers are filled in.
 * Follow-up topics are attached to one specific choice, which is looked up by its index in the
 * choice list.
 */
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using System.Collections.Generic;
using System.Linq;

namespace NetworkAssessment.Survey.Builders.BDR
{
    public static class UnitrendsBdrNeedsWorksheetBuilder
    {
        public static Model.Survey Generate()
        {
            var survey = new Model.Survey();
            survey.Module = Model.Survey.InFormModule.BDR;
            survey.Name = BdrConstants.TITLE_UNITRENDSBDRNEEDS;
            survey.Instructions = "This worksheet gathers information from you about the environment and existing BDR solution that cannot be gathered through automated scans.";
            survey.FormType = Model.Survey.InFormType.Mixed;
            survey.SortOrder = 5000;

            AddBackupInfoCategory(survey);
            AddCurrentBackupSolutionCategory(survey);

            // Called after both categories are in place, so it sees all of their topics.
            Util.SurveyHelper.SetAllTopicsMandatory(survey, true);
            Util.SurveyHelper.EnsureSurveyNotEmpty(survey);
            survey.PopulateCategoryTopicSectionNumbersIfNotFilled();
            return survey;
        }

        /// <summary>
        /// Being public, it can also append this backup-information category to any other survey.
        /// It adds category c1 with the employee count, retention, recovery, operating system,
        /// memory and laptop questions.
        /// </summary>
        public static void AddBackupInfoCategory(Model.Survey survey)
        {
            var category = new Category { Name = "Backup Information", Id = "c1", Enabled = true };
            category.Instructions = "";

            Util.SurveyHelper.AddFreeFormTopic(
                category,
                "Number of Employees",
                "EMPLOYEE_COUNT",
                "How many employees do you have?",
                new List<string> { "" });

            // Choices are indexed in the order given, so Choices[0] below is "Yes", and the
            // free-form duration follow-up is attached to that answer.
            var localRetentionTopic = Util.SurveyHelper.AddMultipleChoiceTopic(
                category,
                "Local Backup Retention",
                "LOCAL_BACKUP_RETENTION",
                "Does local backup retention need to be greater than 30 days?",
                new List<string> { "" },
            "Yes", "No");
            Util.SurveyHelper.AddFreeFormFollowupTopic(
                localRetentionTopic.Choices[0],
                "Local Backup Retention Duration",
                "LOCAL_BACKUP_RETENTION_DURATION",
                "If so, how long?",
                new List<string>());

            var offsiteRetentionTopic = Util.SurveyHelper.AddMultipleChoiceTopic(
                category,
                "Offsite Retention",
                "OFFSITE_RETENTION",
                "Does offsite retention need to be greater than 1 year? Typically, this is only required for compliance purposes.",
                new List<string> { "" },
            "Yes", "No");

            var localRecoveryTopic = Util.SurveyHelper.AddMultipleChoiceTopic(
                category,
                "Local Recovery",
                "LOCAL_RECOVERY",
                "Does local recovery require a machine to run on the appliance itself, or is a local virtual environment present to run individual recoveries?",
                new List<string> { "" },
            "No on-box recovery required", "Recovery on local virtual environment", "On-box recovery required");

            var total64MachinesTopic = Util.SurveyHelper.AddMultipleChoiceTopic(
                category,
                "Operating System",
                "OPERATING_SYSTEM",
                "What is the operating system of the machines that would need to be recovered on the appliance?",
                new List<string> { "" },
            "Windows Only", "Non-Windows");

            var machineCount = Util.SurveyHelper.AddMultipleChoiceTopic(
                category,
                "Machine Recovery Count",
                "OPERATING_SYSTEM",
                "How many machines need to be recovered at once on the local appliance?",
                new List<string> { "" },
            "1", "2", "3 or more");

            var totalMemory = Util.SurveyHelper.AddMultipleChoiceTopic(
                category,
                "Total Memory",
                "TOTAL_MEMORY",
                "What is the total memory of the machines that would recover onto the appliance?",
                new List<string> { "" },
            "1-15 GB", "16-32 GB", "Greater than 32 GB");

            var laptops = Util.SurveyHelper.AddMultipleChoiceTopic(
                category,
                "Additional Windows Laptops",
                "ADDITIONAL_WINDOWS_LAPTOPS",
                "Do you have additional Windows laptops to protect?",
                new List<string> { "" },
            "Yes", "No");
            // This follow-up is attached to the "Yes" choice of the laptop question, and it is
            // itself multiple choice with its own Yes and No options.
            Util.SurveyHelper.AddMultipleChoiceFollowupTopic(
                laptops.Choices[0],
                "Additional Windows Laptops Operating Systems",
                "ADDITIONAL_WINDOWS_LAPTOPS_OPERATING_SYSTEMS",
                "Are they running Windows 8 or later?",
                new List<string>(),
                "Yes", "No");


            survey.Categories.Add(category);
        }

        /// <summary>
        /// Appends category c2, which describes the existing solution, its last successful backup
        /// and this month's failure count.
        /// </summary>
        static void AddCurrentBackupSolutionCategory(Model.Survey survey)
        {
            var category = new Category { Name = "Current Backup Solution", Id = "c2", Enabled = true };
            category.Instructions = "";

            var currentSolution = Util.SurveyHelper.AddMultipleChoiceTopic(
                category,
                "Current Solution",
                "CURRENT_SOLUTION",
                "Select the current backup solution from the list given",
                new List<string> { "" },
            "None", "Asigra", "Axcient", "Obvenia", "eFolder", "Intronis", "Veeam", "Mozy Carbonite", "Dell AppAssure", "Symantec Backup Exec", "Replibit", "StorageCraft", "Unitrends", "Continuum", "MAX Focus", "VaultLogix", "Other");
            // Index 16 is "Other", the last of the 17 choices. Adding or removing a choice before
            // it shifts the index and moves the free-form name follow-up onto a different answer.
            Util.SurveyHelper.AddFreeFormFollowupTopic(
                currentSolution.Choices[16], //Other
                "Solution Name",
                "OTHER_SOLUTION",
                "Enter the name of the solution.",
                new List<string>());

            // No follow-ups are attached to this topic or the next one, so the topics returned for
            // them are not kept.
            Util.SurveyHelper.AddMultipleChoiceTopic(
                category,
                "Last Successful Backup",
                "LAST_BACKUP",
                "Select when the last successful backup was performed.",
                new List<string> { "" },
            "<1 day ago", ">1 day ago", ">3 days ago", ">5 days ago", ">1 week ago", ">2 weeks ago", ">1 month ago", "Never");

            Util.SurveyHelper.AddMultipleChoiceTopic(
                category,
                "Backup Failures (This Month)",
                "BACKUP_FAILURES",
                "Select the number of backup failures.",
                new List<string> { "" },
            "Never Backed Up", "None", "1-5", "6-10", "11-15", "16-20", ">20");

            survey.Categories.Add(category);
        }
    }
}
