/*
 * Builds the CMMC Configuration Management survey for one CMMC level, given as a string. Generate
 * sets the survey header and then passes the same level to the C013 and C014 builders. Each
 * builder attaches its category only when the level is exactly "2" or "3". Each question is added
 * through AddConfigurationManagementTopic, which gives it the four answers from GetCmmcChoices and
 * free-text follow-ups on three of them. After the categories are in place, two SurveyHelper and
 * Survey calls run over the whole survey, so they must stay after the category builders.
 */
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using System.Linq;

namespace NetworkAssessment.Survey.Builders.CMMC
{
    /// <summary>
    /// This program generates a generic CMMC Configuration Management Worksheet which is a Mixed survey that contains CMMC-specific categories based upon the CMMC Appendix for the Configuration Management (CM) control domain.
    /// </summary>
    public class ConfigurationManagementWorksheetBuilder
    {
        /// <summary>
        /// Main method that invokes the creation of the survey.
        /// </summary>
        /// <param name="level">CMMC level, give in double-quoted string</param>
        public static Model.Survey Generate(string level)
        {
            // The survey is filled in step by step: header fields first, then categories, then the
            // calls that act on the whole survey.
            var survey = new Model.Survey();
            survey.Name = "CMMC Configuration Management Worksheet";

            survey.Instructions =
                "Complete the following worksheet to document the organization’s compliance with the controls contained within the CMMC – Configuration Management (CM) control domain.  This worksheet should be completed by an Internal Auditor. ";

            survey.FormType = Model.Survey.InFormType.Mixed;
            survey.Module = Model.Survey.InFormModule.CMMC;

            // Categories are appended in call order, so C013 comes before C014 in
            // survey.Categories. With a level such as "1" neither call adds anything, and the
            // survey has no categories.
            AddC013Category(level, survey);
            AddC014Category(level, survey);

            //all topics required
            SurveyHelper.SetAllTopicsMandatory(survey, true);

            // Runs only after both category builders have finished, so it acts on the final set of
            // categories and topics.
            survey.PopulateCategoryTopicSectionNumbersIfNotFilled();

            return survey;
        }

        /// <summary>
        /// Returns a new array on each call. AddConfigurationManagementTopic looks up three of
        /// these labels by exact text, so a label can't be renamed here unless that lookup is
        /// changed too.
        /// </summary>
        private static string[] GetCmmcChoices()
        {
            return new string[] { "Yes", "No", "Planned", "Not Applicable" };
        }

        /// <summary>
        /// Adds one four-answer question to cat and hangs a free-text follow-up under three
        /// answers; "No" gets none. Follow-up IDs extend the topic ID with a letter. For example,
        /// "CM001" gives "CM001.A" under Yes, "CM001.B" under Planned and "CM001.C" under Not
        /// Applicable.
        /// </summary>
        private static void AddConfigurationManagementTopic(Category cat, string topicId, string topicName, string topicInstructions)
        {
            // Register topic with description and followup path:
            var topic = SurveyHelper.AddMultipleChoiceTopic(cat, topicName, topicId, topicInstructions, null, GetCmmcChoices());
            // Single throws InvalidOperationException unless exactly one choice has this label.
            // That holds only while the label matches the text in GetCmmcChoices.
            var topic_yes = topic.Choices.Where(c => c.Label == "Yes").Single();

            var topicFollowupYes = SurveyHelper.AddFreeFormFollowupTopic(topic_yes, "Describe the mechanism implemented to meet this control requirement.", topicId + ".A", "");

            var topic_planned = topic.Choices.Where(c => c.Label == "Planned").Single();

            var topicFollowupPlanned = SurveyHelper.AddFreeFormFollowupTopic(topic_planned, "Describe the plan to implement the controls necessary to meet this requirement.", topicId + ".B", "");

            var topic_na = topic.Choices.Where(c => c.Label == "Not Applicable").Single();

            var topicFollowupNa = SurveyHelper.AddFreeFormFollowupTopic(topic_na, "Document the rationale as to reason that this control is not applicable.", topicId + ".C", "");

        }

        /// <summary>
        /// Add categories
        /// </summary>
        /// <param name="survey"></param>
        private static void AddC013Category(string level, Model.Survey survey)
        {
            #region Category: C013
            // The category object is created before the level check. When the check fails it is
            // never added, so the survey has no C013 entry at all rather than an empty one.
            var categoryC013 = new Category()
            {
                Name = "C013 - Establish Configuration Baselines",
                Id = "C013",
                Enabled = true,
            };

            // The check uses exact string equality: "2" and "3" pass, while "1", " 2", "II" or
            // null leave the category out.
            if (level == "2" || level == "3")
            {
                survey.Categories.Add(categoryC013);

                AddConfigurationManagementTopic(categoryC013, "CM001", "Baseline Configuration - CMMC Ctrl: CM.2.061 - Establish and maintain baseline configurations and inventories of organizational systems (including hardware, software, firmware, and documentation) throughout the respective system development life cycles. (NIST 800-171 Rev. 2 Ctrl Ref: 3.4.1)", "Are baseline configurations developed, documented, and maintained for each information system type?");
                AddConfigurationManagementTopic(categoryC013, "CM002", "Least Functionality - System Configuration - CMMC Ctrl: CM.2.062 - Employ the principle of least functionality by configuring organizational systems to provide only essential capabilities. (NIST 800-171 Rev. 2 Ctrl Ref: 3.4.6)", "Does the company employ the principle of least functionality by configuring organizational systems to provide only essential capabilities?");
                AddConfigurationManagementTopic(categoryC013, "CM003", "User-Installed Software - CMMC Ctrl: CM.2.063 - Control and monitor user-installed software. (NIST 800-171 Rev. 2 Ctrl Ref: 3.4.9)", "Are user controls in place to prohibit the installation of unauthorized software?");
            }
            #endregion
        }
        /// <summary>
        /// Follows the C013 pattern but has a second level gate. Level "2" gives CM004–CM006, and
        /// level "3" gives CM004–CM009, six topics.
        /// </summary>
        private static void AddC014Category(string level, Model.Survey survey)
        {

            #region Category: C014
            var categoryC014 = new Category()
            {
                Name = "C014 - Perform Configuration and Change Management",
                Id = "C014",
                Enabled = true,
            };

            if (level == "2" || level == "3")
            {
                survey.Categories.Add(categoryC014);

                AddConfigurationManagementTopic(categoryC014, "CM004", "Baseline Security Settings - CMMC Ctrl: CM.2.064 - Establish and enforce security configuration settings for information technology products employed in organizational systems. (NIST 800-171 Rev. 2 Ctrl Ref: 3.4.2)", "Does the company establish and enforce security configuration settings for organizational system components?");
                AddConfigurationManagementTopic(categoryC014, "CM005", "Configuration Change Control - CMMC Ctrl: CM.2.065 - Track, review, approve, or disapprove, and log changes to organizational systems. (NIST 800-171 Rev. 2 Ctrl Ref: 3.4.3)", "Does the company employ processes and mechanisms to control changes to organizational systems?");
                AddConfigurationManagementTopic(categoryC014, "CM006", "Security Impact Analysis - CMMC Ctrl: CM.2.066 - Analyze the security impact of changes prior to implementation. (NIST 800-171 Rev. 2 Ctrl Ref: 3.4.4)", "Does the company employ the practice of analyzing the security impact of changes prior to implementation?");
            }

            // This block adds topics to categoryC014 without adding the category to the survey
            // again. It depends on the block above having attached it, which holds because "3"
            // also passes that check.
            if (level == "3")
            {
                AddConfigurationManagementTopic(categoryC014, "CM007", "Access Restrictions for Change - CMMC Ctrl: CM.3.067 - Define, document, approve, and enforce physical and logical access restrictions associated with changes to organizational systems. (NIST 800-171 Rev. 2 Ctrl Ref: 3.4.5)", "Does the company define, document, approve, and enforce physical and logical access restrictions associated with changes to organizational systems?");
                AddConfigurationManagementTopic(categoryC014, "CM008", "Least Functionality - Prevent program execution - CMMC Ctrl: CM.3.068 - Restrict, disable, or prevent the use of nonessential programs, functions, ports, protocols, and services. (NIST 800-171 Rev. 2 Ctrl Ref: 3.4.7)", "Does the company restrict, disable, or prevent the use of nonessential programs, functions, ports, protocols, and services?");
                AddConfigurationManagementTopic(categoryC014, "CM009", "Application Blacklisting/Whitelisting - CMMC Ctrl: CM.3.069 - Apply deny-by-exception (blacklisting) policy to prevent the use of unauthorized software or deny-all, permit-by-exception (whitelisting) policy to allow the execution of authorized software. (NIST 800-171 Rev. 2 Ctrl Ref: 3.4.8)", "Does the company employ an application deny-by-exception policy (blacklisting) or a deny-all, permit-by-exception policy (whitelisting) to allow the execution of authorized software?");
            }

                #endregion //Category
            }

    }
}
