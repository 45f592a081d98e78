/*
 * Builds the CMMC Identification and Authentication survey, whose content depends on a level
 * string. Generate sets the header and adds the single category C015, which is attached at every
 * level. The level then decides how many questions it holds. Each question is made by
 * AddIandATopic, which gives four answers and free-text follow-ups on three of them. It also
 * returns the topic, so IA008 can get an extra multiple-choice follow-up. Calls that act on the
 * whole survey run after the category is complete.
 */
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using System.Linq;

namespace NetworkAssessment.Survey.Builders.CMMC
{
    /// <summary>
    /// This program generates a generic CMMC Identification and Authentication Worksheet which is a Mixed survey that contains CMMC-specific categories based upon the CMMC Appendix for the Identification and Authentication (IA) control domain.
    /// </summary>
    public class IdentificationAndAuthenticationWorksheetBuilder
    {
        /// <summary>
        /// Main method that invokes the creation of the survey.
        /// </summary>
        /// <param name="level">CMMC level, give in double-quoted string</param>
        public static Model.Survey Generate(string level)
        {
            var survey = new Model.Survey();
            survey.Name = "CMMC Identification and Authentication Worksheet";

            survey.Instructions =
                "Complete the following worksheet regarding the compliance with the CMMC – Identification and Authentication (IA) control domain.  This worksheet should be completed by an Internal Auditor";

            survey.FormType = Model.Survey.InFormType.Mixed;
            survey.Module = Model.Survey.InFormModule.CMMC;

            // The only category builder, so everything it adds is in place before the calls below
            // act on the whole survey.
            AddC015Category(level, survey);

            //all topics required
            SurveyHelper.SetAllTopicsMandatory(survey, true);

            survey.PopulateCategoryTopicSectionNumbersIfNotFilled();

            return survey;
        }

        /// <summary>
        /// Returns a new array on each call. AddIandATopic and the IA008 code look up labels from
        /// it by exact text, so renaming one here breaks those lookups.
        /// </summary>
        private static string[] GetCmmcChoices()
        {
            return new string[] { "Yes", "No", "Planned", "Not Applicable" };
        }


        /// <summary>
        /// Adds a four-answer question to cat, with free-text follow-ups topicId + ".A", ".B" and
        /// ".C" under Yes, Planned and Not Applicable; "No" gets none. It returns the topic so
        /// callers can attach more follow-ups to its choices.
        /// </summary>
        private static Topic AddIandATopic(Category cat, string topicId, string topicName, string topicInstructions)
        {
            // Register topic with description and followup path:
            var topic = SurveyHelper.AddMultipleChoiceTopic(cat, topicName, topicId, topicInstructions, null, GetCmmcChoices());
            // Single throws InvalidOperationException unless exactly one choice carries this
            // label, which depends on the label matching GetCmmcChoices.
            var topic_yes = topic.Choices.Where(c => c.Label == "Yes").Single();

            var topicFollowupYes = SurveyHelper.AddFreeFormFollowupTopic(topic_yes, "Describe the mechanism implemented to meet this control requirement.", topicId + ".A", "");

            var topic_planned = topic.Choices.Where(c => c.Label == "Planned").Single();

            var topicFollowupPlanned = SurveyHelper.AddFreeFormFollowupTopic(topic_planned, "Describe the plan to implement the controls necessary to meet this requirement.", topicId + ".B", "");

            var topic_na = topic.Choices.Where(c => c.Label == "Not Applicable").Single();

            var topicFollowupNa = SurveyHelper.AddFreeFormFollowupTopic(topic_na, "Document the rationale as to reason that this control is not applicable.", topicId + ".C", "");

            return topic;
        }

        /// <summary>
        /// Add categories
        /// </summary>
        /// <param name="survey"></param>
        private static void AddC015Category(string level, Model.Survey survey)
        {
            #region Category: C015
            // The category is always created and, unlike the level-gated categories, added to the
            // survey straight away.
            var categoryC015 = new Category()
            {
                Name = "C015 - Grant access to authenticated entities",
                Id = "C015",
                Enabled = true,
            };

            // C015 is added before any level check, so even an unknown level, or null, produces a
            // survey with this category.
            survey.Categories.Add(categoryC015);

            // IA001 and IA002 are outside any level check and appear for every level value.
            AddIandATopic(categoryC015, "IA001", "User Accounts - CMMC Ctrl: IA.1.076 - Identify information system users, processes acting on behalf of users, or devices. (NIST 800-171 Rev. 2 Ctrl Ref: 3.5.1)", "Does the company have a mechanism in place to identify information system users, processes acting on behalf of users, or devices?");
            AddIandATopic(categoryC015, "IA002", "Identify Users - CMMC Ctrl: IA.1.077 - Authenticate (or verify) the identities of those users, processes, or devices, as a prerequisite to allowing access to organizational information systems. (NIST 800-171 Rev. 2 Ctrl Ref: 3.5.2)", "Does the company employ mechanisms to authenticate or verify identities of users, processes, or devices, as a prerequisite to allowing access to the information system?");
            // Topic counts by level, traced through the checks: "1" or any other value gives 2,
            // "2" gives 7 and "3" gives 11. The "3" block below is separate and does not depend on
            // this one.
            if (level == "2" || level == "3") 
            {
                AddIandATopic(categoryC015, "IA003", "Password Complexity - CMMC Ctrl: IA.2.078 - Enforce a minimum password complexity and change of characters when new passwords are created. (NIST 800-171 Rev. 2 Ctrl Ref: 3.5.7)", "Does the company employ a mechanism to enforce minimum password complexity and change of characters when new passwords are created?");
                AddIandATopic(categoryC015, "IA004", "Password Reuse - CMMC Ctrl: IA.2.079 - Prohibit password reuse for a specified number of generations. (NIST 800-171 Rev. 2 Ctrl Ref: 3.5.8)", "Does the company employ the use of a password history policy or some other mechanism to prohibit password reuse for a specified number of generations?");
                AddIandATopic(categoryC015, "IA005", "Temporary Password Use - CMMC Ctrl: IA.2.080 - Allow temporary password use for system logons with an immediate change to a permanent password. (NIST 800-171 Rev. 2 Ctrl Ref: 3.5.9)", "Does the company employ a mechanism that issues temporary passwords with an immediate change to a permanent password?");
                AddIandATopic(categoryC015, "IA006", "Password Encryption - CMMC Ctrl: IA.2.081 - Store and transmit only cryptographically-protected passwords. (NIST 800-171 Rev. 2 Ctrl Ref: 3.5.10)", "Are passwords prevented from being stored or transmitted in reversible encryption form in any company systems?");
                AddIandATopic(categoryC015, "IA007", "Obscure Authentication Feedback - CMMC Ctrl: IA.2.082 - Obscure feedback of authentication information. (NIST 800-171 Rev. 2 Ctrl Ref: 3.5.11)", "Do the authentication mechanisms obscure feedback of authentication information during the authentication process?");
            }
            if (level == "3")
            {
                // The topic reference is kept because IA008 needs a follow-up beyond what
                // AddIandATopic adds.
                var ia008topic = AddIandATopic(categoryC015, "IA008", "Authentication - CMMC Ctrl: IA.3.083 - Use multifactor authentication for local and network access to privileged accounts and for network access to non-privileged accounts. (NIST 800-171 Rev. 2 Ctrl Ref: 3.5.3)", "Does the company use multifactor authentication for local and network access to privileged accounts and for network access to non-privileged accounts?");


                // The Yes choice is looked up again because AddIandATopic returns only the topic,
                // not its choices. This relies on the same single-match rule as the helper.
                var ia008topicYes = ia008topic.Choices.Where(c => c.Label == "Yes").Single();

                // The Yes answer of IA008 ends up with two follow-ups: the free-text IA008.A from
                // AddIandATopic and this multiple-choice IA008.D. The suffix D is used because A,
                // B and C are already taken by the helper.
                SurveyHelper.AddMultipleChoiceFollowupTopic(
                    ia008topicYes,
                    "Which users are required to use MFA?",
                    "IA008.D",
                    "", null,
                    new[] { "Remote and privileged users only", "Remote, privileged, and non-privileged users", "Neither of the above" });

                AddIandATopic(categoryC015, "IA009", "Replay Resistant Mechanisms - CMMC Ctrl: IA.3.084 - Employ replay-resistant authentication mechanisms for network access to privileged and non-privileged accounts. (NIST 800-171 Rev. 2 Ctrl Ref: 3.5.4)", "Does the company employ replay-resistant authentication mechanisms for network access to privileged and non-privileged accounts?");
                AddIandATopic(categoryC015, "IA010", "Identify Management - CMMC Ctrl: IA.3.085 - Prevent the reuse of identifiers for a defined period. (NIST 800-171 Rev. 2 Ctrl Ref: 3.5.5)", "Does the company prevent the reuse of identifiers for a defined period?");
                AddIandATopic(categoryC015, "IA011", "Identify Management - CMMC Ctrl: IA.3.086 - Disable identifiers after a defined period of inactivity. (NIST 800-171 Rev. 2 Ctrl Ref: 3.5.6)", "Does the company disable identifiers after a defined period of inactivity?");
            }
                #endregion //Category
            }

    }
}
