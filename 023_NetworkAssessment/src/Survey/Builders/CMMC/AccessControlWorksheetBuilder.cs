/*
 * Builds the CMMC Access Control worksheet as a Survey whose set of questions depends on the level
 * string. Generate creates the survey and calls the four category builders in a fixed order, C001
 * to C004, which also sets the order of the categories. Each builder adds multiple-choice
 * questions through AddAccessControlTopic, which attaches a free-form follow-up to three of the
 * four answers. Level "3" gets the level-2 and level-3 questions, level "2" gets the level-2 ones,
 * and any other value gets only the baseline questions. Marking topics mandatory and numbering
 * sections run last, after every topic exists.
 */
using System.Linq;

using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;

namespace NetworkAssessment.Survey.Builders.CMMC
{
    using Survey = NetworkAssessment.Survey.Model.Survey;

    public class AccessControlWorksheetBuilder
    {

        /// <summary>
        /// Level checks are exact string comparisons, so a null, "1", " 3" or "III" all yield the
        /// baseline worksheet without error. Worked count: level "1" gives 4 questions (AC001,
        /// AC004, AC018, AC019), level "2" gives 14 in four categories, and level "3" gives all 22
        /// (AC001 to AC022).
        /// </summary>
        public static Survey Generate(string level)
        {
            Survey survey = new Survey();
            survey.Name = "CMMC Access Control Worksheet";
            survey.Instructions = "Complete the following worksheet regarding the compliance with the CMMC – Access Control (AC) control domain.  This worksheet should be completed by an Internal Auditor";
            survey.FormType     = Survey.InFormType.Mixed;
            survey.Module       = Survey.InFormModule.CMMC;
            // The order of these calls is the order in which categories are appended to
            // survey.Categories, and so the order they appear in.
            AddC001Category(level, survey);
            AddC002Category(level, survey);
            AddC003Category(level, survey);
            AddC004Category(level, survey);
            // Runs after all four builders so that the topics it works on are already present in
            // the survey.
            SurveyHelper.SetAllTopicsMandatory(survey, true);
            // Runs last so the numbering sees the final set and order of categories and topics for
            // the chosen level.
            survey.PopulateCategoryTopicSectionNumbersIfNotFilled();
            return survey;
        }


        /// <summary>
        /// A new array is built on each call. The labels must match exactly the strings
        /// AddAccessControlTopic searches for, or its Single() lookups will throw.
        /// </summary>
        private static string[] GetCmmcChoices()
        {
            return new string[] { "Yes", "No", "Planned", "Not Applicable" };
        }

        /// <summary>
        /// Adds one question with the four CMMC answers, then finds the "Yes", "Planned" and "Not
        /// Applicable" choices by label and hangs a free-text follow-up under each. "No" gets no
        /// follow-up. Follow-up ids are derived from the question id, so "AC001" produces "AC001.A"
        /// (how it is met), "AC001.B" (the plan) and "AC001.C" (why it does not apply).
        /// </summary>
        private static void AddAccessControlTopic(Category cat, string topicId, string topicName, string topicInstructions)
        {
            Topic topic = SurveyHelper.AddMultipleChoiceTopic(cat, topicName, topicId, topicInstructions, choices: GetCmmcChoices());
            // Single() throws if no choice, or more than one choice, carries the label, so each
            // label must occur once in GetCmmcChoices.
            SurveyHelper.AddFreeFormFollowupTopic(topic.Choices.Where(c => c.Label == "Yes").Single(), "Describe the mechanism implemented to meet this control requirement.", topicId + ".A");
            SurveyHelper.AddFreeFormFollowupTopic(topic.Choices.Where(c => c.Label == "Planned").Single(), "Describe the plan to implement the controls necessary to meet this requirement.", topicId + ".B");
            SurveyHelper.AddFreeFormFollowupTopic(topic.Choices.Where(c => c.Label == "Not Applicable").Single(), "Document the rationale as to reason that this control is not applicable.", topicId + ".C");
        }

        /// <summary>
        /// C001 always holds AC001. AC002 and AC003 are added only at level "2" or "3", so this
        /// category has 1 or 3 questions.
        /// </summary>
        private static void AddC001Category(string level, Survey survey) 
        {
            const string category = "C001 – Establish system access requirements";
            // The category is appended before any question is added, so it is present even at the
            // baseline level.
            Category c001Category = new Category() { Name = category, Id = "C001", Enabled = true };
            survey.Categories.Add(c001Category);

            AddAccessControlTopic(c001Category, 
                                    "AC001", 
                                    "Limit system access - CMMC Ctrl: AC.1.001 - Limit information system access to authorized users, processes acting on behalf of authorized users, or devices (including other information systems). (NIST 800-171 Rev. 2 Ctrl Ref: 3.1.1)", 
                                    "Has the company implemented a mechanism to limit information system access to authorized users, processes acting on behalf of authorized users, or devices?");

            // True for "3" as well as "2": higher levels include the lower level's questions.
            if (level == "2" || level == "3")
            {
                AddAccessControlTopic(c001Category, 
                                        "AC002", 
                                        "Privacy and Security Notices - CMMC Ctrl: AC.2.005 - Provide privacy and security notices consistent with applicable CUI rules. (NIST 800-171 Rev. 2 Ctrl Ref: 3.1.9)", 
                                        "Has the company developed and implemented privacy and security notices with applicable CUI rules?");

                AddAccessControlTopic(c001Category, 
                                        "AC003", 
                                        "Limit Portable Storage Device Use - CMMC Ctrl: AC.2.006 - Limit use of portable storage devices on external systems. (NIST 800-171 Rev. 2 Ctrl Ref: 3.1.21)", 
                                        "Does the company limit use of portable storage devices on external systems?");
            }
        }

        /// <summary>
        /// C002 always holds AC004. Levels "2" and "3" add AC005 to AC009, and level "3" also adds
        /// AC022 and AC010 to AC013. At level "3" that gives 1 + 5 + 5 = 11 questions.
        /// </summary>
        private static void AddC002Category(string level, Survey survey)
        {
            const string category = "C002 – Control internal system access";
            Category c002Category = new Category() { Name = category, Id = "C002", Enabled = true };
            survey.Categories.Add(c002Category);

            AddAccessControlTopic(c002Category, 
                                    "AC004", 
                                    "System Access - CMMC Ctrl: AC.1.002 - Limit information system access to the types of transactions and functions that authorized users are permitted to execute. (NIST 800-171 Rev. 2 Ctrl Ref: 3.1.2)", 
                                    "Has the company implemented a mechanism to limit information system access to the types of transactions and functions that authorized users are permitted to execute?");

            if (level == "2" || level == "3")
            {
                AddAccessControlTopic(c002Category, 
                                        "AC005", 
                                        "Principle of Least Privilege - CMMC Ctrl: AC.2.007 - Employ the principle of least privilege, including for specific security functions and privileged accounts. (NIST 800-171 Rev. 2 Ctrl Ref: 3.1.5)", 
                                        "Has the company implemented the controls necessary to employ the principle of least privilege, including for specific security functions and privileged accounts?");

                AddAccessControlTopic(c002Category, 
                                        "AC006", 
                                        "Non-privileged accounts - CMMC Ctrl: AC.2.008 - Use non-privileged accounts or roles when accessing nonsecurity functions. (NIST 800-171 Rev. 2 Ctrl Ref: 3.1.6)", 
                                        "Does the company assign users non-privileged accounts or roles for use when accessing nonsecurity functions?");

                AddAccessControlTopic(c002Category, 
                                        "AC007", 
                                        "Limit logon Attempts - CMMC Ctrl: AC.2.009 - Limit unsuccessful logon attempts. (NIST 800-171 Rev. 2 Ctrl Ref: 3.1.8)", 
                                        "Has the company implemented a mechanism to limit unsuccessful logon attempts?");

                AddAccessControlTopic(c002Category, 
                                        "AC008", 
                                        "Session Lock - CMMC Ctrl: AC.2.010 - Use session lock with pattern-hiding displays to prevent access/viewing of data after period of inactivity. (NIST 800-171 Rev. 2 Ctrl Ref: 3.1.10)", 
                                        "Has the company implemented session lock with pattern-hiding displays to prevent access/viewing of data after period of inactivity?");

                AddAccessControlTopic(c002Category, 
                                        "AC009", 
                                        "Wireless Access - CMMC Ctrl: AC.2.011 - Authorize wireless access prior to allowing such connections. (NIST 800-171 Rev. 2 Ctrl Ref: 3.1.16)", 
                                        "Does the company limit wireless access connections to only authorized users and devices?");
            }

            // Only level "3" reaches this block. Because the block above also ran for "3", these
            // questions come after the level-2 ones. Questions appear in insertion order, so AC022
            // sits before AC010 rather than in id order.
            if (level == "3")
            {
                AddAccessControlTopic(c002Category, 
                                        "AC022", 
                                        "Wireless Access and Encryption - CMMC Ctrl: AC.3.012 - Protect wireless access using authentication and encryption. (NIST 800-171 Rev. 2 Ctrl Ref: 3.1.17)", 
                                        "Does the company protect wireless access using authentication and encryption?");

                AddAccessControlTopic(c002Category, 
                                        "AC010", 
                                        "Separation of Duties - CMMC Ctrl: AC.3.017 - Separate the duties of individuals to reduce the risk of malevolent activity without collusion. (NIST 800-171 Rev. 2 Ctrl Ref: 3.1.4)", 
                                        "Does the company employ the Separation of Duties Principle?");

                AddAccessControlTopic(c002Category, 
                                        "AC011", 
                                        "Privileged Function Access - CMMC Ctrl: AC.3.018 - Prevent non-privileged users from executing privileged functions and capture the execution of such functions in audit logs. (NIST 800-171 Rev. 2 Ctrl Ref: 3.1.7)", 
                                        "Does the company have a mechanism in place to prevent non-privileged users from executing privileged functions and capture the execution of privileged functions in audit logs?");

                AddAccessControlTopic(c002Category, 
                                        "AC012", 
                                        "User Session Termination - CMMC Ctrl: AC.3.019 - Terminate (automatically) user sessions after a defined condition. (NIST 800-171 Rev. 2 Ctrl Ref: 3.1.11)", 
                                        "Does the company enable the automatic termination of information system user sessions?");

                AddAccessControlTopic(c002Category, 
                                        "AC013", 
                                        "Mobile Device Connections - CMMC Ctrl: AC.3.020 - Control connection of mobile devices. (NIST 800-171 Rev. 2 Ctrl Ref: 3.1.18)", 
                                        "Has the company implemented a mechanism to control the connection of mobile devices to the information system?");
            }
        }

        /// <summary>
        /// Unlike the other builders, this one has no baseline question and appends its category
        /// only at level "2" or "3". At any other level, C003 is built but never added, so the
        /// survey then has three categories.
        /// </summary>
        private static void AddC003Category(string level, Survey survey)
        {
            const string category = "C003 - Control remote system access";
            Category c003Category = new Category() { Name = category, Id = "C003", Enabled = true };

            if (level == "2" || level == "3")
            {
                // The append sits inside the level-2 block. The level-3 block below relies on "3"
                // also passing this check, so its questions go into a category that is already in
                // the survey.
                survey.Categories.Add(c003Category);

                AddAccessControlTopic(c003Category, 
                                        "AC014", 
                                        "Control Remote Access - CMMC Ctrl: AC.2.013 - Monitor and control remote access sessions. (NIST 800-171 Rev. 2 Ctrl Ref: 3.1.12)", 
                                        "Does the company monitor and control remote access sessions?");

                AddAccessControlTopic(c003Category, 
                                        "AC015", 
                                        "Remote Access Routing - CMMC Ctrl: AC.2.015 - Route remote access via managed access control points. (NIST 800-171 Rev. 2 Ctrl Ref: 3.1.14)", 
                                        "Does the system route all remote access through managed access control points?");
            }

            // At level "3" this adds AC016 and AC017 after AC014 and AC015, so C003 has 4
            // questions. At level "2" it has 2.
            if (level == "3")
            {
                AddAccessControlTopic(c003Category, 
                                        "AC016", 
                                        "Protect Remote Access - CMMC Ctrl: AC.3.014 - Employ cryptographic mechanisms to protect the confidentiality of remote access sessions. (NIST 800-171 Rev. 2 Ctrl Ref: 3.1.13)", 
                                        "Do all methods used to access the system via remote access sessions use approved encryption methods?");

                AddAccessControlTopic(c003Category, 
                                        "AC017", 
                                        "Remote Execution - CMMC Ctrl: AC.3.021 - Authorize remote execution of privileged commands and remote access to security-relevant information. (NIST 800-171 Rev. 2 Ctrl Ref: 3.1.15)", 
                                        "Does the company restrict access to remote execution of privileged commands and remote access to security information?");
            }
        }

        /// <summary>
        /// C004 always holds AC018 and AC019. AC020 is added at level "2" or "3", and AC021 only at
        /// level "3", giving 2, 3 or 4 questions.
        /// </summary>
        private static void AddC004Category(string level, Survey survey)
        {
            const string category = "C004 - Limit data access to authorized users and processes";
            Category c004Category = new Category() { Name = category, Id = "C004", Enabled = true };
            survey.Categories.Add(c004Category);

            AddAccessControlTopic(c004Category, 
                                    "AC018", 
                                    "Connections to External Systems - CMMC Ctrl: AC.1.003 - Verify and control / limit connections to and use of external information systems. (NIST 800-171 Rev. 2 Ctrl Ref: 3.1.20)", 
                                    "Does the company verify and control/limit connections to and use of external information systems?");

            AddAccessControlTopic(c004Category, 
                                    "AC019", 
                                    "Information Posting - CMMC Ctrl: AC.1.004 - Control information posted or processed on publicly accessible information systems. (NIST 800-171 Rev. 2 Ctrl Ref: 3.1.22)", 
                                    "Does the company control information posted or processed on publicly accessible information systems?");

            if (level == "2" || level == "3")
            {
                AddAccessControlTopic(c004Category, 
                                        "AC020", 
                                        "Control CUI Flow - CMMC Ctrl: AC.2.016 - Control the flow of CUI in accordance with approved authorizations. (NIST 800-171 Rev. 2 Ctrl Ref: 3.1.3)", 
                                        "Does the company control the flow of CUI in accordance with approved authorizations?");
            }

            // Only level "3" reaches this block. It appends AC021 after AC020, which the block
            // above has already added for "3".
            if (level == "3")
            {
                AddAccessControlTopic(c004Category, 
                                        "AC021", 
                                        "CUI Encryption - CMMC Ctrl: AC.3.022 - Encrypt CUI on mobile devices and mobile computing platforms. (NIST 800-171 Rev. 2 Ctrl Ref: 3.1.19)", 
                                        "Does the company encrypt CUI on mobile devices and mobile computing platforms?");
            }
        }
    }
}
