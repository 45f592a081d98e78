/*
 * Builds the CMMC Personnel Security (PS) worksheet as a Model.Survey with two categories of one
 * topic each. Generate fills the header, calls AddC026Category and then AddC027Category, and only
 * after that marks every topic mandatory and fills section numbers. Both category builders attach
 * their category only for level "2" or "3". No control here depends on level "3" alone, so those
 * two levels give the same two topics, and any other value gives an empty survey.
 */
using Independentsoft.Office.Odf;
using System.Linq;

namespace NetworkAssessment.Survey.Builders.CMMC
{
    public class PersonnelSecurityWorksheetBuilder
    {
        public static Model.Survey Generate(string level)
        {
            var survey = new Model.Survey();

            survey.Name = "CMMC Personnel Security Worksheet";

            survey.Instructions =
                $"Complete the following worksheet to document the organization’s compliance with the controls contained within the CMMC – Personnel Security (PS) control domain.  This worksheet should be completed by an Internal Auditor. ";
            survey.FormType = Model.Survey.InFormType.Mixed;
            survey.Module = Model.Survey.InFormModule.CMMC;

            AddC026Category(level, survey);
            AddC027Category(level, survey);

            Util.SurveyHelper.SetAllTopicsMandatory(survey, true);
            survey.PopulateCategoryTopicSectionNumbersIfNotFilled();
            return survey;
        }

        /// <summary>
        /// A new array is returned on each call, so no two topics share one choice array. The label
        /// lookups in AddPersonnelSecurityTopic match these strings by exact text, so renaming one
        /// here breaks them.
        /// </summary>
        private static string[] GetCmmcChoices()
        {
            return new string[] { "Yes", "No", "Planned", "Not Applicable" };
        }

        private static void AddPersonnelSecurityTopic(Model.Category cat, string topicId, string topicName, string topicInstructions)
        {
            // The helper takes the topic name before the id, which is the reverse of this method's
            // own parameter order.
            var topic = Util.SurveyHelper.AddMultipleChoiceTopic(cat, topicName, topicId, topicInstructions, null, GetCmmcChoices());

            // Single throws if no choice, or more than one, carries the label. Each follow-up id
            // is the topic id plus a suffix: PS001 gets PS001.A for Yes, PS001.B for Planned and
            // PS001.C for Not Applicable, and No gets none.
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

        private static void AddC026Category(string level, Model.Survey survey)
        {
            var cat = new Model.Category
            {
                Name = $"C026 - Screen Personnel",
                Id = $"C026",
                Enabled = true
            };

            // For level "1" or null, the category object is built and then dropped without being
            // added.
            if (level == "2" || level == "3")
            {
                survey.Categories.Add(cat);

                AddPersonnelSecurityTopic(cat,
                    "PS001",
                    $"Personnel Screening - CMMC Ctrl: PS.2.127 - Screen individuals prior to authorizing access to organizational systems containing CUI. (NIST 800-171 Rev. 2 Ctrl Ref: 3.9.1)",
                    "Does the company screen individuals requiring access before access is granted?");
            }
        }

        private static void AddC027Category(string level, Model.Survey survey)
        {
            var cat = new Model.Category
            {
                Name = $"C027 - Protect CUI During Personnel Actions",
                Id = $"C027",
                Enabled = true
            };
            if (level == "2" || level == "3")
            {
                survey.Categories.Add(cat);
                AddPersonnelSecurityTopic(cat,
                    "PS002",
                    $"Personnel Termination and Transfer - CMMC Ctrl: PS.2.128 - Ensure that organizational systems containing CUI are protected during and after personnel actions such as terminations and transfers. (NIST 800-171 Rev. 2 Ctrl Ref: 3.9.2)",
                    "Does the company disable information system access prior to employee termination or transfer?");
            }
        }
    }
}
