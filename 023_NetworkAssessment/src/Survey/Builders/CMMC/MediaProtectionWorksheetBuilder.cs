/*
 * Builds the CMMC Media Protection (MP) worksheet as a Model.Survey spread over three categories,
 * each gated differently by the level string. Generate fills the header and calls the category
 * builders in the order C023, C024, C025, which is also the order their categories are appended.
 * It then marks every topic mandatory and fills section numbers. C023 appears for "2" and "3",
 * C024 for any level value, and C025 only for "3". Each control is added through
 * AddPhysicalProtectionTopic, which attaches free-text follow-ups to three of its four answers.
 */
using Independentsoft.Office.Odf;
using System.Linq;

namespace NetworkAssessment.Survey.Builders.CMMC
{
    public class MediaProtectionWorksheetBuilder
    {
        public static Model.Survey Generate(string level)
        {
            var survey = new Model.Survey();
            survey.Name = "CMMC Media Protection Worksheet";
            survey.Instructions =
                $"Complete the following worksheet regarding the compliance with the CMMC – Media Protection (MP) control domain.  This worksheet should be completed by an Internal Auditor";
            survey.FormType = Model.Survey.InFormType.Mixed;
            survey.Module = Model.Survey.InFormModule.CMMC;

            // Worked example: level "1" gives only C024 with MP006. Level "2" gives C023
            // (MP001–MP003) and C024, four topics in all. Level "3" gives all three categories and
            // eight topics.
            AddC023Category(level, survey);
            AddC024Category(level, survey);
            AddC025Category(level, survey);

            // Mandatory marking and section numbering run only after all three categories are
            // built, so a topic added after these calls is not passed through them.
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

            // Single throws if no choice, or more than one, carries the label, so each label must
            // appear exactly once. Each follow-up id is the topic id plus a suffix: MP001 gets
            // MP001.A for Yes, MP001.B for Planned and MP001.C for Not Applicable, and No gets no
            // follow-up.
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

        private static void AddC023Category(string level, Model.Survey survey)
        {
            var cat = new Model.Category
            {
                Name = $"C023 - Protect and control media",
                Id = $"C023",
                Enabled = true
            };

            if (level == "2" || level == "3")
            {
                // The category is added inside the check, so for any level other than "2" or "3"
                // it is discarded without topics.
                survey.Categories.Add(cat);

                AddPhysicalProtectionTopic(cat,
                    "MP001",
                    $"Protect and Control - CMMC Ctrl: MP.2.119 - Protect (i.e., physically control and securely store) system media containing CUI, both paper and digital. (NIST 800-171 Rev. 2 Ctrl Ref: 3.8.1)",
                    "Does the company protect system media containing CUI, both paper form and in digital form?");

                AddPhysicalProtectionTopic(cat,
                    "MP002",
                    $"Protect and Control - CMMC Ctrl: MP.2.120 - Limit access to CUI on system media to authorized users. (NIST 800-171 Rev. 2 Ctrl Ref: 3.8.2)",
                    "Does the company limit access to CUI on system media to authorized users?");

                AddPhysicalProtectionTopic(cat,
                    "MP003",
                    $"Protect and Control - CMMC Ctrl: MP.2.121 - Control the use of removable media on system components. (NIST 800-171 Rev. 2 Ctrl Ref: 3.8.7)",
                    "Does the company control the use of removable media on system components?");
            }

            // Level "3" has already passed the previous check, so MP004 and MP005 land in the
            // category attached there, after MP003.
            if (level == "3")
            {

                AddPhysicalProtectionTopic(cat,
                    "MP004",
                    $"Protect and Control - CMMC Ctrl: MP.3.122 - Mark media with necessary CUI markings and distribution limitations. (NIST 800-171 Rev. 2 Ctrl Ref: 3.8.4)",
                    "Does the company mark media containing CUI with the necessary CUI markings and distribution limitations?");

                AddPhysicalProtectionTopic(cat,
                    "MP005",
                    $"Protect and Control - CMMC Ctrl: MP.3.123 - Prohibit the use of portable storage devices when such devices have no identifiable owner. (NIST 800-171 Rev. 2 Ctrl Ref: 3.8.8)",
                    "Does the company prohibit use of portable storage devices that have no identifiable owner?");
            }


        }

        private static void AddC024Category(string level, Model.Survey survey)
        {
            var cat = new Model.Category
            {
                Name = $"C024 - Sanitize media",
                Id = $"C024",
                Enabled = true
            };

            // No level check surrounds this, so this category and MP006 are present for whatever
            // level string is passed, including null.
            survey.Categories.Add(cat);

            AddPhysicalProtectionTopic(cat,
                "MP006",
                $"Sanitize Media - CMMC Ctrl: MP.1.118 - Sanitize or destroy information system media containing Federal Contract Information before disposal or release for reuse. (NIST 800-171 Rev. 2 Ctrl Ref: 3.8.3)",
                "Does the company sanitize for destroy system media containing Federal Contract Data before system media disposal or reuse?");


        }

        private static void AddC025Category(string level, Model.Survey survey)
        {
            var cat = new Model.Category
            {
                Name = $"C025 - Protect media during transport",
                Id = $"C025",
                Enabled = true
            };

            // Only level "3" attaches this category. Its topic ids continue from MP006 even though
            // they sit in a later category.
            if (level == "3")
            {
                survey.Categories.Add(cat);
                AddPhysicalProtectionTopic(cat,
                    "MP007",
                    $"Transported Media Access Control - CMMC Ctrl: MP.3.124 - Control access to media containing CUI and maintain accountability for media during transport outside of controlled areas. (NIST 800-171 Rev. 2 Ctrl Ref: 3.8.5)",
                    "Does the company control access to media containing CUI and track media taken outside of controlled areas?");

                AddPhysicalProtectionTopic(cat,
                    "MP008",
                    $"Encrypt Media During Transport - CMMC Ctrl: MP.3.125 - Implement cryptographic mechanisms to protect the confidentiality of CUI stored on digital media during transport unless otherwise protected by alternative physical safeguards. (NIST 800-171 Rev. 2 Ctrl Ref: 3.8.6)",
                    "Has the company implemented cryptographic mechanisms to protect the confidentiality of CUI stored on digital media during transport unless otherwise protected by alternative physical safeguards?");
            }


        }

    }
}
