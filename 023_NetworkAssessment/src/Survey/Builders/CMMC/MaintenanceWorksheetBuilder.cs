/*
 * Builds the CMMC Maintenance (MA) worksheet as a Model.Survey for a given level string. Generate
 * sets the header fields, lets AddC021Category decide which controls apply, and then marks every
 * topic mandatory and fills section numbers. The category is attached only when level is "2" or
 * "3", so any other value, including "1" or null, returns a survey with no categories. Each
 * control goes through AddMaintenanceTopic, which pairs a four-answer question with free-text
 * follow-ups tied to the chosen answer.
 */
using Independentsoft.Office.Odf;
using System.Linq;

namespace NetworkAssessment.Survey.Builders.CMMC
{
    public class MaintenanceWorksheetBuilder
    {
        /// <summary>
        /// level is compared as an exact string: "2" adds MA001–MA004, and "3" also adds MA005 and
        /// MA006, for six topics in all.
        /// </summary>
        public static Model.Survey Generate(string level)
        {
            var survey = new Model.Survey();
            survey.Name = "CMMC Maintenance Worksheet";
            survey.Instructions =
                $"Complete the following worksheet to document the organization’s compliance with the controls contained within the CMMC – Maintenance (MA) control domain.  This worksheet should be completed by an Internal Auditor. ";
            survey.FormType = Model.Survey.InFormType.Mixed;
            survey.Module = Model.Survey.InFormModule.CMMC;

            AddC021Category(level, survey);

            // Mandatory marking and section numbering run only after the category is built, so a
            // topic added after these two calls is not passed through them.
            Util.SurveyHelper.SetAllTopicsMandatory(survey, true);
            survey.PopulateCategoryTopicSectionNumbersIfNotFilled();
            return survey;
        }

        /// <summary>
        /// A new array is returned on each call, so no two topics share one choice array. The
        /// follow-up lookups in AddMaintenanceTopic match these labels by exact text, so renaming
        /// one here breaks them.
        /// </summary>
        private static string[] GetCmmcChoices()
        {
            return new string[] { "Yes", "No", "Planned", "Not Applicable" };
        }

        private static void AddMaintenanceTopic(Model.Category cat, string topicId, string topicName, string topicInstructions)
        {
            // The helper takes the topic name before the id, which is the reverse of this method's
            // own parameter order.
            var topic = Util.SurveyHelper.AddMultipleChoiceTopic(cat, topicName, topicId, topicInstructions, null, GetCmmcChoices());

            // Single throws if no choice, or more than one, carries the label, so each label must
            // appear exactly once among the topic's choices. Each follow-up id is the topic id
            // plus a suffix: MA001 gets MA001.A for Yes, MA001.B for Planned and MA001.C for Not
            // Applicable, and No gets no follow-up.
            Util.SurveyHelper.AddFreeFormFollowupTopic(
                        topic.Choices.Where(c => c.Label == "Yes").Single(),
                        "Describe the mechanism implemented to meet this control requirement.",
                        topicId + ".A",
                        "");

            Util.SurveyHelper.AddFreeFormFollowupTopic(
                        topic.Choices.Where(c => c.Label == "Planned").Single(),
                        $"Describe the plan to implement the controls necessary to meet this requirement.",
                        topicId + ".B",
                        "");

            Util.SurveyHelper.AddFreeFormFollowupTopic(
                        topic.Choices.Where(c => c.Label == "Not Applicable").Single(),
                        $"Document the rationale as to reason that this control is not applicable.",
                        topicId + ".C",
                        "");

        }

        private static void AddC021Category(string level, Model.Survey survey)
        {
            var cat = new Model.Category
            {
                Name = $"C021 - Manage maintenance",
                Id = $"C021",
                Enabled = true
            };

            // The category joins the survey only inside this check; for level "1" it is built and
            // then dropped, and the survey ends up empty.
            if (level == "2" || level == "3")
            {
                survey.Categories.Add(cat);

                AddMaintenanceTopic(cat,
                    "MA001",
                    $"Maintenance Tools - CMMC Ctrl: MA.2.111 - Perform maintenance on organizational systems. (NIST 800-171 Rev. 2 Ctrl Ref: 3.7.1)",
                    "Does the company perform maintenance on the information system (e.g. are all systems, devices, and supporting systems for the company maintained per manufacturer recommendations or company defined schedules)?");

                AddMaintenanceTopic(cat,
                    "MA002",
                    $"Controlled Maintenance - CMMC Ctrl: MA.2.112 - Provide controls on the tools, techniques, mechanisms, and personnel used to conduct system maintenance. (NIST 800-171 Rev. 2 Ctrl Ref: 3.7.2)",
                    "Are controls in place that limit the tools, techniques, mechanisms, and employees used to maintain information systems, devices, and supporting systems?");

                AddMaintenanceTopic(cat,
                    "MA003",
                    $"Nonlocal Maintenance - CMMC Ctrl: MA.2.113 - Require multifactor authentication to establish nonlocal maintenance sessions via external network connections and terminate such connections when nonlocal maintenance is complete. (NIST 800-171 Rev. 2 Ctrl Ref: 3.7.5)",
                    "Does all remote access to a system for maintenance or diagnostics occur via an approved remote solution using multifactor authentication?");

                AddMaintenanceTopic(cat,
                    "MA004",
                    $"Monitor Maintenance Personnel - CMMC Ctrl: MA.2.114 - Supervise the maintenance activities of personnel without required access authorization. (NIST 800-171 Rev. 2 Ctrl Ref: 3.7.6)",
                    "Are all activities of maintenance personnel (who do not normally have access to a system) monitored?");
            }

            // Level "3" has already passed the check above, so the category is already in the
            // survey and these two topics are appended after MA004.
            if (level == "3")
            {
                AddMaintenanceTopic(cat,
                    "MA005",
                    $"Sanitize Media Before Removal Off-Site - CMMC Ctrl: MA.3.115 - Ensure equipment removed for off-site maintenance is sanitized of any CUI. (NIST 800-171 Rev. 2 Ctrl Ref: 3.7.3)",
                    "Does the company ensure that all equipment removed for off-site maintenance is sanitized of any CUI?");

                AddMaintenanceTopic(cat,
                    "MA006",
                    $"Maintenance Tools - Inspect Media - CMMC Ctrl: MA.3.116 - Check media containing diagnostic and test programs for malicious code before the media are used in organizational systems. (NIST 800-171 Rev. 2 Ctrl Ref: 3.7.4)",
                    "Are media that are provided by authorized maintenance personnel (and not normal systems administrators/owners) for troubleshooting, diagnostics, or other maintenance run through an anti-virus / anti-malware / anti-spyware program prior to use in the company?");
            }
        }
    }
}
