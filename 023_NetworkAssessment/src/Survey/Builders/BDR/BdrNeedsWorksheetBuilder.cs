/*
 * Builds the BDR needs questionnaire from fixed questions, with no scan data involved. Generate
 * adds company info including the employee count and the current backup solution. When
 * isForObvenia is set, it also adds the recovery needs and recovery time categories.
 * AddCompanyInfoCategory and AddRecoveryNeedsCategory are public so the quick worksheet can reuse
 * them, and isQuick drops the employee question. The order of calls decides which topics become
 * mandatory.
 */
using System;
using System.Collections.Generic;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;

namespace NetworkAssessment.Survey.Builders.BDR {
    /// <summary>
    /// Builds the full BDR needs worksheet; the recovery categories are only added for Obvenia.
    /// </summary>
    public static class BdrNeedsWorksheetBuilder {
        public static NetworkAssessment.Survey.Model.Survey Generate(Boolean isForObvenia) {
            NetworkAssessment.Survey.Model.Survey survey = new NetworkAssessment.Survey.Model.Survey();

            survey.Module = Model.Survey.InFormModule.BDR;
            survey.Name = BdrConstants.TITLE_BDRNEEDS;
            survey.Instructions = "This worksheet gathers information from you about the environment and existing BDR solution that cannot be gathered through automated scans.";
            survey.FormType = Model.Survey.InFormType.Mixed;
            survey.SortOrder = 5000;

            AddCompanyInfoCategory(survey, false);
            AddCurrentBackupSolutionCategory(survey);
            if (isForObvenia) {
                AddRecoveryNeedsCategory(survey);
            }
            // Only the topics added so far are made mandatory. The recovery time category comes
            // afterwards, and each of its topics passes false as its last argument, in line with
            // its instructions calling those questions optional.
            SurveyHelper.SetAllTopicsMandatory(survey, true);
            if (isForObvenia) {
                AddRecoveryTimeCategory(survey);
            }
            SurveyHelper.EnsureSurveyNotEmpty(survey);
            survey.PopulateCategoryTopicSectionNumbersIfNotFilled();

            return survey;
        }

        /// <summary>
        /// With isQuick true, the employee count question is left out, so the category holds only
        /// the growth question. The growth choices run from stable to +200%.
        /// </summary>
        public static void AddCompanyInfoCategory(NetworkAssessment.Survey.Model.Survey survey, Boolean isQuick) {
            Model.Category category = new Model.Category() { Name = "Company Info", Id = "c1", Enabled = true };
            category.Instructions = "";

            if (!isQuick) {
                SurveyHelper.AddFreeFormTopic(category, "Number of Employees", "EMPLOYEE_COUNT", "How many employees do you have?", new List<string>() { "" });
            }
            SurveyHelper.AddMultipleChoiceTopic(category, "Business Growth", "BUSINESS GROWTH", "Over the next 2 years, how fast do you see your employee count and/or network growing?", new List<string>(), new string[] { "Stable (no significant infrastructure growth)", "Minor (+10%)", "Steady (+25%)", "Major (+75%)", "Doubling (+100%)", "Tripling or more (+200%)" });

            survey.Categories.Add(category);
        }

        private static void AddCurrentBackupSolutionCategory(NetworkAssessment.Survey.Model.Survey survey) {
            Model.Category category = new Model.Category() { Name = "Current Backup Solution", Id = "c2", Enabled = true };
            category.Instructions = "";

            Topic solutionTopic = SurveyHelper.AddMultipleChoiceTopic(category, "Current Solution", "CURRENT_SOLUTION", "Select the current backup solution from the list given", new List<String>() { "" }, new string[] { "None", "Asigra", "Axcient", "Obvenia", "eFolder", "Intronis", "Veeam", "Mozy Carbonite", "Dell AppAssure", "Symantec Backup Exec", "Replibit", "StorageCraft", "Unitrends", "Continuum", "MAX Focus", "VaultLogix", "Other" });
            // The free-form follow-up attaches to whichever choice is last in the topic. With the
            // options as listed, that is "Other", so a new option belongs before "Other" if the
            // name prompt is to stay with it.
            SurveyHelper.AddFreeFormFollowupTopic(solutionTopic.Choices[solutionTopic.Choices.Count - 1], "Solution Name", "OTHER_SOLUTION", "Enter the name of the solution.", new List<String>());

            // Uses the same time buckets as the per-system last-backup follow-ups but without
            // "Unknown", so an answer is always one of the eight ranges.
            Topic lastBackupTopic = SurveyHelper.AddMultipleChoiceTopic(category, "Last Successful Backup", "LAST_BACKUP", "Select when the last successful backup was performed.", new List<String>() { "" }, new string[] { "<1 day ago", ">1 day ago", ">3 days ago", ">5 days ago", ">1 week ago", ">2 weeks ago", ">1 month ago", "Never" });
            // "Never Backed Up" is kept separate from "None", so a backup that never ran is
            // distinct from one that ran without failures.
            Topic backupFailTopic = SurveyHelper.AddMultipleChoiceTopic(category, "Backup Failures (This Month)", "BACKUP_FAILURES", "Select the number of backup failures.", new List<String>() { "" }, new string[] { "Never Backed Up", "None", "1-5", "6-10", "11-15", "16-20", ">20" });

            survey.Categories.Add(category);
        }

        /// <summary>
        /// Holds the single virtualization preference question: offsite only, or onsite and
        /// offsite. It is public, and the quick worksheet adds it with no flag check.
        /// </summary>
        public static void AddRecoveryNeedsCategory(NetworkAssessment.Survey.Model.Survey survey) {
            Model.Category category = new Model.Category() { Name = "Recovery Needs", Id = "c2", Enabled = true };
            category.Instructions = "";

            Topic storageVolumeTopic = SurveyHelper.AddMultipleChoiceTopic(category, "Virtualization Preference", "VIRTUALIZATION_PREFERENCE", "Is there a preference where to virtualize from?", new List<String>() { "" }, new string[] { "Offsite Only", "Onsite and Offsite" });

            survey.Categories.Add(category);
        }

        /// <summary>
        /// Adds nine inputs given in hours, headcounts or hourly amounts, as the prompts state.
        /// Data location is the only multiple-choice question, with the answers local or cloud. Per
        /// the instructions, answering them adds a recovery time calculator to reports.
        /// </summary>
        private static void AddRecoveryTimeCategory(NetworkAssessment.Survey.Model.Survey survey) {
            Model.Category category = new Model.Category() { Name = "Recovery Time Calculator", Id = "c3", Enabled = true };
            category.Instructions = "The following questions are optional and if answered will include a Recovery Time Calculator in various reports.";

            SurveyHelper.AddFreeFormTopic(category, "Recovery Time Objective", "RECOVERY_TIME", "How much time can your business go without accessing its critical systems/servers? (Hours)", new List<String>() { "" }, false);
            SurveyHelper.AddFreeFormTopic(category, "Recovery Point Objective", "RECOVERY_POINT", "How much production time on those servers are you willing to lose? (Hours)", new List<String>() { "" }, false);
            SurveyHelper.AddFreeFormTopic(category, "Backup Frequency", "BACKUP_FREQUENCY", "How often do you currently backup these systems? (Hours)", new List<String>() { "" }, false);
            SurveyHelper.AddFreeFormTopic(category, "Recovery Initiation", "RECOVERY_INITIATION", "How long does is take to initiate your recovery process?  (Hours)", new List<String>() { "" }, false);
            SurveyHelper.AddMultipleChoiceTopic(category, "Data Location", "DATA_LOCATION", "Are you recovering data from a local network or the cloud?", new List<String>() { "" }, new string[] { "Local", "Cloud" }, false);
            SurveyHelper.AddFreeFormTopic(category, "Employees Affected", "EMPLOYEES_AFFECTED", "How many employees would be affected if the critical systems failed?", new List<String>() { "" }, false);
            SurveyHelper.AddFreeFormTopic(category, "Average Wage", "AVERAGE_WAGE", "What is the average wage of an employee using these systems? (per hour)", new List<String>() { "" }, false);
            SurveyHelper.AddFreeFormTopic(category, "Overhead Cost", "OVERHEAD_COST", "What is the overhead cost of these employees? (per hour)", new List<String>() { "" }, false);
            SurveyHelper.AddFreeFormTopic(category, "Revenue Generated", "REVENUE_GENERATED", "What is the revenue generated per hour of these employees? (per hour)", new List<String>() { "" }, false);

            survey.Categories.Add(category);
        }
    }
}
