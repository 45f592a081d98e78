/*
 * Builds the CMMC Physical Protection (PE) worksheet as a Model.Survey holding one category, C028.
 * Generate fills the header, calls AddC028Category, and then marks every topic mandatory and fills
 * section numbers. C028 is attached for any level value, and only its later controls are gated:
 * PE001–PE004 always, PE005 for "2" or "3", and PE006 for "3".
 */
using Independentsoft.Office.Odf;
using System.Linq;

namespace NetworkAssessment.Survey.Builders.CMMC
{
    public class PhysicalProtectionWorksheetBuilder
    {
        public static Model.Survey Generate(string level)
        {
            var survey = new Model.Survey();
            survey.Name = "CMMC Physical Protection Worksheet";
            survey.Instructions =
                $"Complete the following worksheet regarding the compliance with the CMMC – Physical Protection (PE) control domain.  This worksheet should be completed by an Internal Auditor";
            survey.FormType = Model.Survey.InFormType.Mixed;
            survey.Module = Model.Survey.InFormModule.CMMC;

            // Worked example: level "1" yields four topics, "2" yields five and "3" yields all
            // six, each topic with three follow-ups.
            AddC028Category(level, survey);

            // Mandatory marking and section numbering run only after the category is complete, so
            // a topic added after these calls is not passed through them.
            Util.SurveyHelper.SetAllTopicsMandatory(survey, true);
            survey.PopulateCategoryTopicSectionNumbersIfNotFilled();
            return survey;
        }


        /// <summary>
        /// A new array is returned on each call, so no two topics share one choice array. The label
        /// lookups in AddPhysicalProtectionTopic match these strings by exact text, so renaming one
        /// here breaks them.
        /// </summary>
        private static string[] GetCmmcChoices()
        {
            return new string[] { "Yes", "No", "Planned", "Not Applicable" };
        }


        private static void AddPhysicalProtectionTopic(Model.Category cat, string topicId, string topicName, string topicInstructions)
        {
            // The helper takes the topic name before the id, which is the reverse of this method's
            // own parameter order.
            var topic = Util.SurveyHelper.AddMultipleChoiceTopic(cat, topicName, topicId, topicInstructions, null, GetCmmcChoices());

            // Single throws if no choice, or more than one, carries the label. Each follow-up id
            // is the topic id plus a suffix: PE001 gets PE001.A for Yes, PE001.B for Planned and
            // PE001.C for Not Applicable, and No gets none.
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

        private static void AddC028Category(string level, Model.Survey survey)
        {
            var cat = new Model.Category
            {
                Name = $"C028 - Limit physical access",
                Id = $"C028",
                Enabled = true
            };

            // The category is attached before any level check, so it and its first four topics
            // exist even when level is null or unrecognized.
            survey.Categories.Add(cat);

            AddPhysicalProtectionTopic(cat,
                "PE001",
                $"Control Physical Access - CMMC Ctrl: PE.1.131 - Limit physical access to organizational information systems, equipment, and the respective operating environments to authorized individuals. (NIST 800-171 Rev. 2 Ctrl Ref: 3.10.1)",
                "Does the company limit physical access to information systems, equipment, and system operating environments to authorized individuals?");


            AddPhysicalProtectionTopic(cat,
                "PE002",
                $"Visitor Access Monitoring - CMMC Ctrl: PE.1.132 - Escort visitors and monitor visitor activity. (NIST 800-171 Rev. 2 Ctrl Ref: 3.10.3)",
                "Does the company escort visitors and monitor visitor activity in locations where Information systems are located or in use?");


            AddPhysicalProtectionTopic(cat,
                "PE003",
                $"Access Audit Logs - CMMC Ctrl: PE.1.133 - Maintain audit logs of physical access. (NIST 800-171 Rev. 2 Ctrl Ref: 3.10.4)",
                "Does the company maintain audit logs of physical access to locations where information systems are located or in use? If so, document the location of the audit logs used to document physical access in this question's notes field below.");


            AddPhysicalProtectionTopic(cat,
                "PE004",
                $"Physical Access Devices - CMMC Ctrl: PE.1.134 - Control and manage physical access devices. (NIST 800-171 Rev. 2 Ctrl Ref: 3.10.5)",
                "Does the company control and manage physical access devices?");

            // This branch and the next both append to the same category, so PE005 always comes
            // before PE006 when level is "3".
            if (level == "2" || level == "3")
            {

                AddPhysicalProtectionTopic(cat,
                    "PE005",
                    $"Facility Access Protection and Monitoring - CMMC Ctrl: PE.2.135 - Protect and monitor the physical facility and support infrastructure for organizational systems. (NIST 800-171 Rev. 2 Ctrl Ref: 3.10.2)",
                    "Does the company regularly verify that physical safeguards are in place to protect and monitor facility access?");
            }

            if (level == "3")
            {
                AddPhysicalProtectionTopic(cat,
                   "PE006",
                   $"Alternative Site Safeguards - CMMC Ctrl: PE.3.136 - Enforce safeguarding measures for CUI at alternate work sites. (NIST 800-171 Rev. 2 Ctrl Ref: 3.10.6)",
                   "Does the company enforce safeguarding measures for CUI at all company work sites?");
            }

        }
    }
}
