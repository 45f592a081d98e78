/*
 * Builds the ISO 27001 compliance questionnaire as an in-memory Survey object tree. The public
 * static Generate creates the survey, sets its header fields and then calls fifteen private
 * builders in a fixed order. Each builder creates one Category, fills it with Topics and appends
 * it to survey.Categories, so data only flows downward into the survey passed in. Every English
 * string is paired with a localized string from InformInternationalization, using the shared group
 * name in the category constant and a short key such as S69. Yes/no, multiple-choice and free-form
 * questions come from SurveyHelper factories, tables are assembled by hand, and every follow-up
 * question hangs off a parent topic's Yes choice.
 */
using System.Collections.Generic;
using System.Linq;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;

namespace NetworkAssessment.Survey.Builders.GDPR
{
    using Survey = global::NetworkAssessment.Survey.Model.Survey;

    /// <summary>
    /// Stateless builder. All members are static and the only field is the constant group name
    /// below, so each call to Generate produces an independent survey with no mutable data shared
    /// through this class.
    /// </summary>
    public class Iso27001ComplianceQuestionnaireBuilder
    {
        /// <summary>
        /// Group name passed first to every InformInternationalization call in this file, so each
        /// key such as S69 is resolved within this one group. The local Category variables are
        /// named surveyCategory or category21, not category. A local called category would hide
        /// this constant, and every lookup call in that method would then receive a Category object
        /// in place of this string.
        /// </summary>
        const string category = "GDPR ISO 27001 Compliance Questionnaire";

        /// <summary>
        /// Creates and returns a brand-new Survey on every call, with nothing cached, so each
        /// caller may change its result freely. The steps run in a fixed order: header fields
        /// first, then the fifteen category builders, then the final
        /// PopulateCategoryTopicSectionNumbersIfNotFilled pass. That pass comes after all builders
        /// so that it works on the complete category list.
        /// </summary>
        public static Survey Generate()
        {
            // One instance is created here and every builder below writes into it; no other survey
            // object is involved.
            Survey survey = new Survey();
            // Name comes from the shared GdprConstants title rather than a literal, so code that
            // compares against that constant matches this survey. The English text given for
            // NameLocalized below is separate and is not derived from it.
            survey.Name = GdprConstants.TITLE_ISO27001COMPLIANCEQUESTIONNAIRE;
            // Instructions is set in English only; no localized counterpart for the survey's own
            // instructions is assigned in this method.
            survey.Instructions = "Complete this questionnaire to collect information required to demonstrate ISO 27001 compliance.";
            // Key S1 under the shared group supplies the localized survey name, and the third
            // argument is the English text paired with that key.
            survey.NameLocalized = InformInternationalization.NationalizationString(category, "S1", "ISO 27001 Compliance Questionnaire");

            // The survey built below combines yes/no, multiple-choice, free-form and table topics.
            // FormType is set to Mixed and Module to GDPR, both enums nested in the Model Survey
            // class and reached here by their full global path.
            survey.FormType = global::NetworkAssessment.Survey.Model.Survey.InFormType.Mixed;
            survey.Module = global::NetworkAssessment.Survey.Model.Survey.InFormModule.GDPR;

            // Each builder appends exactly one category to the end of survey.Categories, so this
            // call sequence alone sets the category order, which follows the clause numbers from
            // A.5 to A.18. Sub-clause categories such as A.6.2 and A.7.3 are called right after
            // their parent clause. To add a category, write another builder and call it at the
            // matching position in this list.
            AddA5Category(survey);
            AddA6Category(survey);
            AddA62Category(survey);
            AddA7Category(survey);
            AddA73Category(survey);
            AddA8Category(survey);
            AddA83Category(survey);
            AddA92Category(survey);
            AddA10Category(survey);
            AddA12Category(survey);
            AddA13Category(survey);
            AddA14Category(survey);
            AddA16Category(survey);
            AddA17Category(survey);
            AddA18Category(survey);

            // Called once and last, so it runs on the finished tree of all fifteen categories with
            // their topics and follow-up topics. Moving any builder call below this line would
            // leave that category out of the pass.
            survey.PopulateCategoryTopicSectionNumbersIfNotFilled();

            // The instance the builders filled is returned directly; nothing here copies it.
            return survey;
        }

        /// <summary>
        /// Builds the A.5 category. It holds a single two-option multiple-choice question about how
        /// recently the security policy was reviewed, marks the question mandatory and appends the
        /// category to the survey.
        /// </summary>
        private static void AddA5Category(Survey survey)
        {
            // Named category21 rather than category, so the class constant stays visible to the
            // lookup calls below.
            Category category21 = new Category()
            {
                Name = "INFORMATION SECURITY POLICY (ISO 27001-2013 A.5)",
                Id = "ISO27001_A5",
                Enabled = true,
                NameLocalized = InformInternationalization.NationalizationString(category, "S3", "INFORMATION SECURITY POLICY (ISO 27001-2013 A.5)"),
            };

            // A.5.1.2: Policy and procedure documentation reviewed
            Topic topic1 = SurveyHelper.AddMultipleChoiceTopic(category21, "Policy Last Reviewed (ISO 27001-2013 A.5.1.2)", "ISO27001_A5.1.2",
                "When was the last time that the Information Security Policy and Procedures document was reviewed?", new List<string>(), new string[] { "Less than a year ago", "More than a year ago" });
            // The name and instructions get keys S4 and S5. Each key is paired with the same
            // English text given to the helper, so changing a question means editing both copies
            // of its text.
            topic1.NameLocalized = InformInternationalization.NationalizationString(category, "S4", "Policy Last Reviewed (ISO 27001-2013 A.5.1.2)");
            topic1.InstructionsLocalized = InformInternationalization.NationalizationString(category, "S5", "When was the last time that the Information Security Policy and Procedures document was reviewed?");
            // The code assumes the choices follow the order of the string array passed to the
            // helper: index 0 is "Less than a year ago" (S6) and index 1 is "More than a year ago"
            // (S7). Reordering that array without swapping these two lines would attach each
            // translation to the wrong option.
            topic1.Choices[0].LabelLocalized = InformInternationalization.NationalizationString(category, "S6", "Less than a year ago");
            topic1.Choices[1].LabelLocalized = InformInternationalization.NationalizationString(category, "S7", "More than a year ago");
            topic1.IsMandatory = true;

            // The category is appended only after its topic is fully configured, so it enters the
            // survey's list complete.
            survey.Categories.Add(category21);
        }
        /// <summary>
        /// Builds the A.6 category. It has three mandatory top-level yes/no questions on authority
        /// contact, special interest groups and project management. It also has a hand-built table
        /// of interest groups, which belongs to the second question's Yes answer rather than to the
        /// category itself.
        /// </summary>
        private static void AddA6Category(Survey survey)
        {
            Category surveyCategory =  new Category()
            {
                Name = "ORGANISATION OF INFORMATION SECURITY (ISO 27001-2013 A.6)",
                Id = "ISO27001_A6",
                Enabled = true,
                NameLocalized = InformInternationalization.NationalizationString(category, "S8", "ORGANISATION OF INFORMATION SECURITY (ISO 27001-2013 A.6)"),
            };

            // AddYesNoTopic receives the category it belongs to and returns the new topic for
            // further setup. The empty list passed last is a fresh instance on each call, so no
            // two topics share one list object.
            Topic topic1 = SurveyHelper.AddYesNoTopic(surveyCategory, "Documentation of Contact with Authorities (ISO 27001-2013 A.6.1.3)", "ISO27001_A6.1.3", "Does your organisation have documentation which specifies how to report security incidents in a timely manner, including which authorities to contact and when? If yes, please attach the document.", new List<string>());
            // Set right after creation. The remaining lines only attach localized text, so the
            // order of these assignments does not change the result.
            topic1.IsMandatory = true;
            topic1.NameLocalized = InformInternationalization.NationalizationString(category, "S9", "Documentation of Contact with Authorities (ISO 27001-2013 A.6.1.3)");
            topic1.InstructionsLocalized = InformInternationalization.NationalizationString(category, "S10", "Does your organisation have documentation which specifies how to report security incidents in a timely manner, including which authorities to contact and when? If yes, please attach the document.");
            // Yes and No use the shared keys S69 and S70 in every yes/no topic of this file, so
            // one translation of each serves them all. This relies on the helper returning Choices
            // with Yes at index 0 and No at index 1.
            topic1.Choices[0].LabelLocalized = InformInternationalization.NationalizationString(category, "S69", "Yes");
            topic1.Choices[1].LabelLocalized = InformInternationalization.NationalizationString(category, "S70", "No");
            // topic2 is the parent of the interest-group table built next, which is attached to
            // its Yes choice.
            Topic topic2 = SurveyHelper.AddYesNoTopic(surveyCategory, "Contact with special interest groups (ISO 27001-2013 A.6.1.4)", "ISO27001_A6.1.4", "Does your organisation maintain appropriate contacts with special interest groups, security forums, and professional organisations?", new List<string>());
            topic2.IsMandatory = true;
            topic2.NameLocalized = InformInternationalization.NationalizationString(category, "S11", "Contact with special interest groups (ISO 27001-2013 A.6.1.4)");
            topic2.InstructionsLocalized = InformInternationalization.NationalizationString(category, "S12", "Does your organisation maintain appropriate contacts with special interest groups, security forums, and professional organisations?");
            topic2.Choices[0].LabelLocalized = InformInternationalization.NationalizationString(category, "S69", "Yes");
            topic2.Choices[1].LabelLocalized = InformInternationalization.NationalizationString(category, "S70", "No");

            // Built directly with new Topic instead of a helper, and never added to
            // surveyCategory.Topics. Its only link into the survey is the FollowUpTopics entry on
            // topic2's Yes choice further down, so removing that entry would drop the table
            // entirely.
            Topic topic3 = new Topic()
            {
                Name = "List of special interest groups",
                Id = "A.6.1.4_Table",
                Style = global::NetworkAssessment.Survey.Util.SurveyHelper.TopicStyle.Table,
                Instructions = "List the groups and the individual in the organisation who maintains the contact.",
                NameLocalized = InformInternationalization.NationalizationString(category, "S13", "List of special interest groups"),
                InstructionsLocalized = InformInternationalization.NationalizationString(category, "S14", "List the groups and the individual in the organisation who maintains the contact."),
                Table = new InformTable()
            };
            // The column list is created here before the first Add; the object initializer above
            // only created the empty table.
            topic3.Table.Columns = new List<InformTableColumn>();
            // Free-text column for the group name. It has an empty default value and IsRequired
            // false, so no cell in it is marked as required.
            topic3.Table.Columns.Add(new InformTableColumn()
            {
                Header = "Special Interest Groups",
                HeaderLocalized = InformInternationalization.NationalizationString(category, "S15", "Special Interest Groups"),
                ColumnStyle = SurveyHelper.ColumnStyle.Text,
                Defaultvalue = "",
                IsRequired = false,
            });
            // Second free-text column, for the staff member who keeps the contact, with the same
            // empty default and not marked as required.
            topic3.Table.Columns.Add(new InformTableColumn()
            {
                Header = "By whom",
                HeaderLocalized = InformInternationalization.NationalizationString(category, "S16", "By whom"),
                ColumnStyle = SurveyHelper.ColumnStyle.Text,
                Defaultvalue = "",
                IsRequired = false,
            });
            // CanAddRows, and no rows are created here, so every row of this table is supplied
            // when it is filled in.
            topic3.Table.Permissions = SurveyHelper.TablePermissions.CanAddRows;
            // Adding the table to Choices[0] makes it a follow-up of the Yes answer to topic2.
            // This is the only place the table is registered anywhere in the survey.
            topic2.Choices[0].FollowUpTopics.Add(topic3);


            // The instructions key is S127, outside the numeric run used around it. The number
            // itself carries no order in this code; what matters is that S127 stays paired with
            // this one text.
            Topic topic4 = SurveyHelper.AddYesNoTopic(surveyCategory, "Project management process (ISO 27001-2013 A.6.1.5)", "ISO27001_A6.1.5", "Is information security integrated into the project management process, regardless of the type of project?", new List<string>());
            topic4.IsMandatory = true;
            topic4.NameLocalized = InformInternationalization.NationalizationString(category, "S17", "Project management process (ISO 27001-2013 A.6.1.5)");
            topic4.InstructionsLocalized = InformInternationalization.NationalizationString(category, "S127", "Is information security integrated into the project management process, regardless of the type of project?");
            topic4.Choices[0].LabelLocalized = InformInternationalization.NationalizationString(category, "S69", "Yes");
            topic4.Choices[1].LabelLocalized = InformInternationalization.NationalizationString(category, "S70", "No");

            // All three top-level questions and the nested table are in place before the category
            // joins the survey.
            survey.Categories.Add(surveyCategory);
        }
        /// <summary>
        /// Builds the A.6.2 category as two chains of follow-ups. In the first, a Yes on mobile
        /// devices leads to an MDM question, and a Yes there leads to the MDM name. In the second,
        /// a Yes on teleworking leads to a secure-connectivity question, and a Yes there leads to a
        /// description of the remote access method.
        /// </summary>
        private static void AddA62Category(Survey survey)
        {
            Category surveyCategory =  new Category()
            {
                Name = "MOBILE DEVICE AND TELEWORKING (ISO 27001-2013 A.6.2)",
                Id = "ISO27001_A62",
                Enabled = true,
                NameLocalized = InformInternationalization.NationalizationString(category, "S18", "MOBILE DEVICE AND TELEWORKING (ISO 27001-2013 A.6.2)"),
            };

            // A.6.2
            Topic topic1 = SurveyHelper.AddYesNoTopic(surveyCategory, "Mobile devices (ISO 27001-2013 A.6.2)", "ISO27001_A6.2", "Are mobile devices allowed to connect to your network?", new List<string>());
            // The mobile device question is required; its follow-ups appear under its Yes choice,
            // not beside it in the category.
            topic1.IsMandatory = true;
            topic1.NameLocalized = InformInternationalization.NationalizationString(category, "S19", "Mobile devices (ISO 27001-2013 A.6.2)");
            topic1.InstructionsLocalized = InformInternationalization.NationalizationString(category, "S20", "Are mobile devices allowed to connect to your network?");
            topic1.Choices[0].LabelLocalized = InformInternationalization.NationalizationString(category, "S69", "Yes");
            topic1.Choices[1].LabelLocalized = InformInternationalization.NationalizationString(category, "S70", "No");

            // AddYesNoFollowupTopic takes the parent choice instead of a category. This question
            // therefore hangs under topic1's Yes and is not a top-level topic of the category. Its
            // own Choices are then labelled like those of any yes/no topic.
            Topic topic2 = SurveyHelper.AddYesNoFollowupTopic(topic1.Choices[0], "Use of Mobile Device Management (MDM) (ISO 27001-2013 A.6.2.1)", "ISO27001_A6.2.1", "Do you employee a Mobile Device Management (MDM) system to ensure the protection of mobile devices connecting to your environment?", new List<string>());
            topic2.IsMandatory = true;
            topic2.NameLocalized = InformInternationalization.NationalizationString(category, "S21", "Use of Mobile Device Management (MDM) (ISO 27001-2013 A.6.2.1)");
            topic2.InstructionsLocalized = InformInternationalization.NationalizationString(category, "S22", "Do you employ a Mobile Device Management (MDM) system to ensure the protection of mobile devices connecting to your environment?");
            topic2.Choices[0].LabelLocalized = InformInternationalization.NationalizationString(category, "S69", "Yes");
            topic2.Choices[1].LabelLocalized = InformInternationalization.NationalizationString(category, "S70", "No");
            // Third level of nesting: this free-form topic hangs under topic2's Yes, which itself
            // hangs under topic1's Yes. IsMandatory is not set for it, unlike topic6 at the end of
            // the other chain.
            Topic topic3 = SurveyHelper.AddFreeFormFollowupTopic(topic2.Choices[0], "A.6.2.1.1", "Name of Mobile Device Management (MDM) system (ISO 27001-2013 A.6.2.1.1)", "Name of the Mobile Device Management (MDM) system", new List<string>());
            topic3.NameLocalized = InformInternationalization.NationalizationString(category, "S24", "Name of Mobile Device Management (MDM) system (ISO 27001-2013 A.6.2.1.1)");
            topic3.InstructionsLocalized = InformInternationalization.NationalizationString(category, "S25", "Name of the Mobile Device Management (MDM) system");

            // The second chain starts here as a new top-level topic of the category, independent
            // of the mobile device chain above.
            Topic topic4 = SurveyHelper.AddYesNoTopic(surveyCategory, "Teleworking (ISO 27001-2013 A.6.2.2)", "ISO27001_A6.2.2", "Is teleworking or remote access allowed in your networking environment?", new List<string>());
            topic4.IsMandatory = true;
            topic4.NameLocalized = InformInternationalization.NationalizationString(category, "S26", "Teleworking (ISO 27001-2013 A.6.2.2)");
            topic4.InstructionsLocalized = InformInternationalization.NationalizationString(category, "S27", "Is teleworking or remote access allowed in your networking environment?");
            topic4.Choices[0].LabelLocalized = InformInternationalization.NationalizationString(category, "S69", "Yes");
            topic4.Choices[1].LabelLocalized = InformInternationalization.NationalizationString(category, "S70", "No");
            // Follow-up of topic4's Yes, and itself a parent, since its own Yes leads to topic6.
            Topic topic5 = SurveyHelper.AddYesNoFollowupTopic(topic4.Choices[0], "Remote connectivity secured (ISO 27001-2013 A.6.2.2)", "ISO27001_A6.2.2.1", "Is remote connectivity provided to remote workers in a secure manner?", new List<string>());
            topic5.IsMandatory = true;
            topic5.NameLocalized = InformInternationalization.NationalizationString(category, "S28", "Remote connectivity secured (ISO 27001-2013 A.6.2.2)");
            topic5.InstructionsLocalized = InformInternationalization.NationalizationString(category, "S29", "Is remote connectivity provided to remote workers in a secure manner?");
            topic5.Choices[0].LabelLocalized = InformInternationalization.NationalizationString(category, "S69", "Yes");
            topic5.Choices[1].LabelLocalized = InformInternationalization.NationalizationString(category, "S70", "No");
            // Free-form description under topic5's Yes. It is marked mandatory on the next line,
            // making it the required leaf of this chain.
            Topic topic6 = SurveyHelper.AddFreeFormFollowupTopic(topic5.Choices[0], "Remote access method (ISO 27001-2013 A.6.2.2)", "A.6.2.2.1.1", "Describe the manner of remote access (VPN, Remote Desktop, Virtualisation, etc.)", new List<string>());
            topic6.IsMandatory = true;
            topic6.NameLocalized = InformInternationalization.NationalizationString(category, "S30", "Remote access method (ISO 27001-2013 A.6.2.2)");
            topic6.InstructionsLocalized = InformInternationalization.NationalizationString(category, "S31", "Describe the manner of remote access (VPN, Remote Desktop, Virtualisation, etc.)");

            // The category is appended with both chains attached; only topic1 and topic4 sit
            // directly in it.
            survey.Categories.Add(surveyCategory);
        }
        /// <summary>
        /// Builds the A.7 category. It has three mandatory top-level yes/no questions on background
        /// checks, employment terms and awareness training. A mandatory free-form question on
        /// training records is attached to the training question's Yes.
        /// </summary>
        private static void AddA7Category(Survey survey)
        {
            Category surveyCategory = new Category()
            {
                Name = "HUMAN RESOURCE SECURITY (ISO 27001-2013 A.7)",
                Id = "ISO27001_A7",
                Enabled = true,
                NameLocalized = InformInternationalization.NationalizationString(category, "S32", "HUMAN RESOURCE SECURITY (ISO 27001-2013 A.7)"),
            };

            // First of three independent top-level questions; none of the first two has
            // follow-ups.
            Topic topic1 = SurveyHelper.AddYesNoTopic(surveyCategory, "Background checks (ISO 27001-2013 A.7.1.1)", "ISO27001_A7.1.1", "Are background checks performed on all employees prior to employment?", new List<string>());
            topic1.IsMandatory = true;
            topic1.NameLocalized = InformInternationalization.NationalizationString(category, "S33", "Background checks (ISO 27001-2013 A.7.1.1)");
            topic1.InstructionsLocalized = InformInternationalization.NationalizationString(category, "S34", "Are background checks performed on all employees prior to employment?");
            topic1.Choices[0].LabelLocalized = InformInternationalization.NationalizationString(category, "S69", "Yes");
            topic1.Choices[1].LabelLocalized = InformInternationalization.NationalizationString(category, "S70", "No");
            // The long English question appears twice, once for the helper and once beside key S36
            // below, and both copies must be changed together.
            Topic topic2 = SurveyHelper.AddYesNoTopic(surveyCategory, "Terms and conditions of employment (ISO 27001-2013 A.7.1.2)", "ISO27001_A7.1.2", "Review the contractual agreements with employees and contractors. Do the agreements reflect the organisation's policies for information security, confidentiality, legal responsibilities, classification and management of information, responsibilities for handling information, and punitive action if the employee or contractor disregards these requirements?", new List<string>());
            topic2.IsMandatory = true;
            topic2.NameLocalized = InformInternationalization.NationalizationString(category, "S35", "Terms and conditions of employment (ISO 27001-2013 A.7.1.2)");
            topic2.InstructionsLocalized = InformInternationalization.NationalizationString(category, "S36", "Review the contractual agreements with employees and contractors. Do the agreements reflect the organisation's policies for information security, confidentiality, legal responsibilities, classification and management of information, responsibilities for handling information, and punitive action if the employee or contractor disregards these requirements?");
            topic2.Choices[0].LabelLocalized = InformInternationalization.NationalizationString(category, "S69", "Yes");
            topic2.Choices[1].LabelLocalized = InformInternationalization.NationalizationString(category, "S70", "No");
            // Parent of the training-records follow-up created after its labels are set.
            Topic topic3 = SurveyHelper.AddYesNoTopic(surveyCategory, "Information security awareness training (ISO 27001-2013 A.7.2.2)", "ISO27001_A7.2.2", "Do all employees receive information security awareness training?", new List<string>());
            topic3.IsMandatory = true;
            topic3.NameLocalized = InformInternationalization.NationalizationString(category, "S37", "Information security awareness training (ISO 27001-2013 A.7.2.2)");
            topic3.InstructionsLocalized = InformInternationalization.NationalizationString(category, "S38", "Do all employees receive information security awareness training?");
            topic3.Choices[0].LabelLocalized = InformInternationalization.NationalizationString(category, "S69", "Yes"); ;
            topic3.Choices[1].LabelLocalized = InformInternationalization.NationalizationString(category, "S70", "No");
            // Registered under topic3's Yes through the choice argument, so a No answer on
            // training has no records question attached.
            Topic topic4 = SurveyHelper.AddFreeFormFollowupTopic(topic3.Choices[0], "Records of training activities (ISO 27001-2013 A.7.2.2)", "ISO27001_A7.2.2.1", "Where is a record of training documented? Attach documentation if applicable.", new List<string>());
            topic4.IsMandatory = true;
            topic4.NameLocalized = InformInternationalization.NationalizationString(category, "S39", "Records of training activities (ISO 27001-2013 A.7.2.2)");
            topic4.InstructionsLocalized = InformInternationalization.NationalizationString(category, "S40", "Where is a record of training documented? Attach documentation if applicable.");

            // Appended after the follow-up is attached, so the category enters the survey with its
            // full nesting.
            survey.Categories.Add(surveyCategory);
        }
        /// <summary>
        /// Builds the A.7.3 category. It has one mandatory yes/no question on a documented
        /// off-boarding process and, under its Yes, a mandatory free-form question asking where
        /// off-boarding records are kept.
        /// </summary>
        private static void AddA73Category(Survey survey)
        {
            Category surveyCategory = new Category()
            {
                Name = "EMPLOYEE TERMINATION (ISO 27001-2013 A.7.3)",
                Id = "ISO27001_A73",
                Enabled = true,
                NameLocalized = InformInternationalization.NationalizationString(category, "S41", "EMPLOYEE TERMINATION (ISO 27001-2013 A.7.3)"),
            };

            // Sole top-level topic of this category; everything else in it hangs under this
            // topic's Yes.
            Topic topic1 = SurveyHelper.AddYesNoTopic(surveyCategory, "Off-boarding process (ISO 27001-2013 A.7.3.1)", "ISO27001_A7.3.1", "Do you have a documented off-boarding process that communicates any ongoing information security responsibilities to the employee or contractor?", new List<string>());
            topic1.IsMandatory = true;
            topic1.NameLocalized = InformInternationalization.NationalizationString(category, "S42", "Off-boarding process (ISO 27001-2013 A.7.3.1)");
            topic1.InstructionsLocalized = InformInternationalization.NationalizationString(category, "S43", "Do you have a documented off-boarding process that communicates any ongoing information security responsibilities to the employee or contractor?");
            topic1.Choices[0].LabelLocalized = InformInternationalization.NationalizationString(category, "S69", "Yes");
            topic1.Choices[1].LabelLocalized = InformInternationalization.NationalizationString(category, "S70", "No");
            // Only the Yes choice of topic1 gets this follow-up. Index 0 is Yes by the same
            // labelling used everywhere in this file.
            Topic topic2 = SurveyHelper.AddFreeFormFollowupTopic(topic1.Choices[0], "Records of off-boarding activities (ISO 27001-2013 A.7.3.1)", "ISO27001_A7.3.1.1", "Where is a record of off-boarding activities documented? Attach documentation if applicable.", new List<string>());
            topic2.IsMandatory = true;
            topic2.NameLocalized = InformInternationalization.NationalizationString(category, "S44", "Records of off-boarding activities (ISO 27001-2013 A.7.3.1)");
            topic2.InstructionsLocalized = InformInternationalization.NationalizationString(category, "S45", "Where is a record of off-boarding activities documented? Attach documentation if applicable.");

            // The category joins the survey directly after A.7, as ordered in Generate.
            survey.Categories.Add(surveyCategory);
        }

        /// <summary>
        /// Builds the A.8 category. It has a mandatory yes/no question on a documented information
        /// labelling procedure and, under its Yes, a mandatory free-form description of that
        /// process.
        /// </summary>
        private static void AddA8Category(Survey survey)
        {
            Category surveyCategory = new Category()
            {
                Name = "ASSET MANAGEMENT (ISO 27001-2013 A.8)",
                Id = "ISO27001_A8",
                Enabled = true,
                NameLocalized = InformInternationalization.NationalizationString(category, "S46", "ASSET MANAGEMENT (ISO 27001-2013 A.8)"),
            };
            // The question covers labelling in both physical and electronic formats in one yes/no
            // answer.
            Topic topic1 = SurveyHelper.AddYesNoTopic(surveyCategory, "Documented information labeling process (ISO 27001-2013 A.8.2.2)", "ISO27001_A8.2.2", "Do you have a documented procedure for labeling information assets in both physical and electronic formats?", new List<string>());
            topic1.IsMandatory = true;
            topic1.NameLocalized = InformInternationalization.NationalizationString(category, "S47", "Documented information labeling process (ISO 27001-2013 A.8.2.2)");
            topic1.InstructionsLocalized = InformInternationalization.NationalizationString(category, "S48", "Do you have a documented procedure for labeling information assets in both physical and electronic formats?");
            topic1.Choices[0].LabelLocalized = InformInternationalization.NationalizationString(category, "S69", "Yes");
            topic1.Choices[1].LabelLocalized = InformInternationalization.NationalizationString(category, "S70", "No");
            // Attached to topic1's Yes, so the description is asked for only after a Yes answer to
            // the procedure question.
            Topic topic2 = SurveyHelper.AddFreeFormFollowupTopic(topic1.Choices[0], "Information labeling process description (ISO 27001-2013 A.8.2.2)", "ISO27001_A8.2.2.1", "Briefly describe the process for information labeling. Attach documentation if applicable.", new List<string>());
            topic2.IsMandatory = true;
            topic2.NameLocalized = InformInternationalization.NationalizationString(category, "S49", "Information labeling process description (ISO 27001-2013 A.8.2.2)");
            topic2.InstructionsLocalized = InformInternationalization.NationalizationString(category, "S50", "Briefly describe the process for information labeling. Attach documentation if applicable.");

            // Appended as the seventh category in the order Generate calls the builders.
            survey.Categories.Add(surveyCategory);
        }
        /// <summary>
        /// Builds the A.8.3 category around a single hand-built checklist table of five fixed
        /// statements about transferring physical media, each with a checkbox. The category has no
        /// yes/no topics, and its table is explicitly optional.
        /// </summary>
        private static void AddA83Category(Survey survey)
        {
            Category surveyCategory = new Category()
            {
                Name = "MEDIA HANDLING (ISO 27001-2013 A.8.3)",
                Id = "ISO27001_A83",
                Enabled = true,
                NameLocalized = InformInternationalization.NationalizationString(category, "S51", "MEDIA HANDLING (ISO 27001-2013 A.8.3)"),
            };

            // A.8.3.3 Physical media transfer
            Topic topic1 = new Topic()
            {
                Name = "Physical media transfer (ISO 27001-2013 A.8.3.3)",
                Id = "ISO27001_A83_TABLE",
                Style = global::NetworkAssessment.Survey.Util.SurveyHelper.TopicStyle.Table,
                Instructions = "Regarding physical media, verify the following best practices are adhered to.",
                IsMandatory = false,
            };

            // The table is set up in separate statements after the topic's initializer. Its
            // permissions, columns and row list are all assigned before the checklist helper is
            // called.
            topic1.Table = new InformTable();
            // None, unlike the CanAddRows tables elsewhere in this file. The five rows added below
            // are the only rows the builder creates.
            topic1.Table.Permissions = SurveyHelper.TablePermissions.None;
            topic1.Table.Columns = new List<InformTableColumn>();
            // Column 0 is a checkbox and column 1 is read-only text, and each header is a single
            // space rather than empty. Cells[1] further down refers to this second, read-only
            // column.
            topic1.Table.Columns.Add(new InformTableColumn() { ColumnStyle = global::NetworkAssessment.Survey.Util.SurveyHelper.ColumnStyle.CheckBox, Header = " " });
            topic1.Table.Columns.Add(new InformTableColumn() { ColumnStyle = global::NetworkAssessment.Survey.Util.SurveyHelper.ColumnStyle.ReadOnly, Header = " " });
            // A fresh row list is assigned before the first AddInformTableChecklistRow call, so
            // the helper adds to a list that starts empty.
            topic1.Table.Rows = new List<InformTableRow>();
            topic1.NameLocalized = InformInternationalization.NationalizationString(category, "S52", "Physical media transfer (ISO 27001-2013 A.8.3.3)");
            topic1.InstructionsLocalized = InformInternationalization.NationalizationString(category, "S53", "Regarding physical media, verify the following best practices are adhered to.");

            // One helper call per statement, in this order. The indexes 0 to 4 used right after
            // depend on the rows landing in the list in exactly this sequence.
            SurveyHelper.AddInformTableChecklistRow(topic1.Table, "Only reliable transport or couriers are used");
            SurveyHelper.AddInformTableChecklistRow(topic1.Table, "Authorised couriers are agreed upon with management");
            SurveyHelper.AddInformTableChecklistRow(topic1.Table, "A procedure exists to identify couriers");
            SurveyHelper.AddInformTableChecklistRow(topic1.Table, "Packaging is sufficient to protect contents in transit");
            SurveyHelper.AddInformTableChecklistRow(topic1.Table, "Logs are kept identifying the content and protections applied as well as recording times of transfer to the transit custodian and receipt at destination");
            // Cells[1] is the read-only column that holds the statement text. Each row's text gets
            // its own key, from S54 for row 0 through S58 for row 4. Inserting or reordering a
            // checklist row above means shifting these indexes and keys to match.
            topic1.Table.Rows[0].Cells[1].ValueLocalized = InformInternationalization.NationalizationString(category, "S54", "Only reliable transport or couriers are used");
            topic1.Table.Rows[1].Cells[1].ValueLocalized = InformInternationalization.NationalizationString(category, "S55", "Authorised couriers are agreed upon with management");
            topic1.Table.Rows[2].Cells[1].ValueLocalized = InformInternationalization.NationalizationString(category, "S56", "A procedure exists to identify couriers");
            topic1.Table.Rows[3].Cells[1].ValueLocalized = InformInternationalization.NationalizationString(category, "S57", "Packaging is sufficient to protect contents in transit");
            topic1.Table.Rows[4].Cells[1].ValueLocalized = InformInternationalization.NationalizationString(category, "S58", "Logs are kept identifying the content and protections applied as well as recording times of transfer to the transit custodian and receipt at destination");

            // Built by hand, so the topic is added to the category's Topics explicitly; without
            // this line the table would belong to no category.
            surveyCategory.Topics.Add(topic1);

            topic1.IsMandatory = false;

            // The category holds only the checklist table when it joins the survey.
            survey.Categories.Add(surveyCategory);
        }
        /// <summary>
        /// Builds the A.9.2 category. It has a mandatory yes/no question on user access procedures,
        /// with a mandatory description under its Yes. It then has an optional hand-built table of
        /// applications and their log-on procedures. Last comes a mandatory yes/no question on
        /// source code access, whose Yes opens seven further mandatory yes/no questions.
        /// </summary>
        private static void AddA92Category(Survey survey)
        {
            Category surveyCategory = new Category()
            {
                Name = "USER ACCESS MANAGEMENT (ISO 27001-2013 A.9.2)",
                Id = "ISO27001_A92",
                Enabled = true,
                NameLocalized = InformInternationalization.NationalizationString(category, "S59", "USER ACCESS MANAGEMENT (ISO 27001-2013 A.9.2)"),
            };

            // First top-level question; its follow-up asks how access is granted and revoked.
            Topic topic1 = SurveyHelper.AddYesNoTopic(surveyCategory, "Documented user access procedures (ISO 27001-2013 A.9.2)", "ISO27001_A9.2", "Do you have a documented procedure for user registration and de-registration as well as provisioning user access privileges?", new List<string>());
            topic1.IsMandatory = true;
            topic1.NameLocalized = InformInternationalization.NationalizationString(category, "S60", "Documented user access procedures (ISO 27001-2013 A.9.2)");
            topic1.InstructionsLocalized = InformInternationalization.NationalizationString(category, "S61", "Do you have a documented procedure for user registration and de-registration as well as provisioning user access privileges?");
            topic1.Choices[0].LabelLocalized = InformInternationalization.NationalizationString(category, "S69", "Yes");
            topic1.Choices[1].LabelLocalized = InformInternationalization.NationalizationString(category, "S70", "No");
            // Free-form description attached to topic1's Yes.
            Topic topic2 = SurveyHelper.AddFreeFormFollowupTopic(topic1.Choices[0], "User access procedure description (ISO 27001-2013 A.9.2)", "ISO27001_A9.2.1", "Briefly describe the process for granting and revoking user access. Attach documentation if applicable.", new List<string>());
            topic2.IsMandatory = true;
            topic2.NameLocalized = InformInternationalization.NationalizationString(category, "S62", "User access procedure description (ISO 27001-2013 A.9.2)");
            topic2.InstructionsLocalized = InformInternationalization.NationalizationString(category, "S63", "Briefly describe the process for granting and revoking user access. Attach documentation if applicable.");

            // Hand-built table topic. Its name and instructions get localized text in the
            // initializer itself, with S64 for the name and S65 for the instructions.
            Topic topic3 = new Topic()
            {
                Id = "A9.4.2",
                Name = "Application Access (ISO 27001-2013 A.9.4.2 - Security Log-on Procedures)",
                Style = global::NetworkAssessment.Survey.Util.SurveyHelper.TopicStyle.Table,
                Instructions = "Identify the various applications used in the environment and what log-on procedure is used.",
                InstructionsLocalized = InformInternationalization.NationalizationString(category, "S65", "Identify the various applications used in the environment and what log-on procedure is used."),
                NameLocalized = InformInternationalization.NationalizationString(category, "S64", "Application Access (ISO 27001-2013 A.9.4.2 - Security Log-on Procedures)"),
            };
            // Explicitly optional, unlike the yes/no questions around it.
            topic3.IsMandatory = false;
            topic3.Table = new InformTable();
            // CanAddRows and no rows are created here, so each application is entered as a new
            // row.
            topic3.Table.Permissions = SurveyHelper.TablePermissions.CanAddRows;
            topic3.Table.Columns = new List<InformTableColumn>();
            // Both text columns are marked not required, so a row may be left with blank cells in
            // either.
            topic3.Table.Columns.Add(new InformTableColumn()
            {
                ColumnStyle = global::NetworkAssessment.Survey.Util.SurveyHelper.ColumnStyle.Text,
                Header = "Application",
                IsRequired = false,
                HeaderLocalized = InformInternationalization.NationalizationString(category, "S66", "Application"),
            });
            topic3.Table.Columns.Add(new InformTableColumn()
            {
                ColumnStyle = global::NetworkAssessment.Survey.Util.SurveyHelper.ColumnStyle.Text,
                Header = "Log-on Procedure",
                IsRequired = false,
                HeaderLocalized = InformInternationalization.NationalizationString(category, "S67", "Log-on Procedure"),
            });
            // Third column offers a fixed Yes or No per row. Choices and ChoicesLocalized are
            // built from parallel lists: key S69 sits at the same position as "Yes" and S70 as
            // "No", the same keys the yes/no topics use. Both lists must keep the same order and
            // length.
            topic3.Table.Columns.Add(new InformTableColumn()
            {
                ColumnStyle = SurveyHelper.ColumnStyle.MultipleChoice,
                Header = "Is the Application Secure?",
                Choices = new List<string>() { "Yes", "No" },
                HeaderLocalized = InformInternationalization.NationalizationString(category, "S68", "Is the Application Secure?"),
                ChoicesLocalized = InformInternationalization.NationalizationList(category, new List<string>() { "S69", "S70" }, new List<string>() { "Yes", "No" }),
            });
            // Explicit add, as for every topic created with new Topic in this file; the
            // helper-built topics receive the category as an argument instead.
            surveyCategory.Topics.Add(topic3);

            // Parent of the seven source-library follow-ups below, all of which hang under its Yes
            // choice.
            Topic topic4 = SurveyHelper.AddYesNoTopic(surveyCategory, "Access control to program source code (ISO 27001-2013 A.9.4.5)", "ISO27001_A9.4.5", "Does your organisation maintain or develop programs where access to source code is required?", new List<string>());
            topic4.IsMandatory = true;
            topic4.NameLocalized = InformInternationalization.NationalizationString(category, "S71", "Access control to program source code (ISO 27001-2013 A.9.4.5)");
            topic4.InstructionsLocalized = InformInternationalization.NationalizationString(category, "S72", "Does your organisation maintain or develop programs where access to source code is required?");
            topic4.Choices[0].LabelLocalized = InformInternationalization.NationalizationString(category, "S69", "Yes");
            topic4.Choices[1].LabelLocalized = InformInternationalization.NationalizationString(category, "S70", "No");
            // Instructions are empty for all seven follow-ups, so only NameLocalized is assigned
            // and the whole question lives in the name. Keys run from S73 to S79 in the same order
            // as the topics.
            Topic topic5 = SurveyHelper.AddYesNoFollowupTopic(topic4.Choices[0], "Are program source libraries held in operational systems?", "ISO27001_A9.4.5.1", "", new List<string>());
            topic5.NameLocalized = InformInternationalization.NationalizationString(category, "S73", "Are program source libraries held in operational systems?");
            Topic topic6 = SurveyHelper.AddYesNoFollowupTopic(topic4.Choices[0], "Are program source code and libraries managed according to established policies?", "ISO27001_A9.4.5.2", "", new List<string>());
            topic6.NameLocalized = InformInternationalization.NationalizationString(category, "S74", "Are program source code and libraries managed according to established policies?");
            Topic topic7 = SurveyHelper.AddYesNoFollowupTopic(topic4.Choices[0], "Do support personnel have unrestricted access to program source libraries?", "ISO27001_A9.4.5.3", "", new List<string>());
            topic7.NameLocalized = InformInternationalization.NationalizationString(category, "S75", "Do support personnel have unrestricted access to program source libraries?");
            Topic topic8 = SurveyHelper.AddYesNoFollowupTopic(topic4.Choices[0], "Are activities such as updating program source libraries and issuing access to these libraries only performed after appropriate authorisation is received?", "ISO27001_A9.4.5.4", "", new List<string>());
            topic8.NameLocalized = InformInternationalization.NationalizationString(category, "S76", "Are activities such as updating program source libraries and issuing access to these libraries only performed after appropriate authorisation is received?");
            Topic topic9 = SurveyHelper.AddYesNoFollowupTopic(topic4.Choices[0], "Are program listings held in a secure environment?", "ISO27001_A9.4.5.5", "", new List<string>());
            topic9.NameLocalized = InformInternationalization.NationalizationString(category, "S77", "Are program listings held in a secure environment?");
            Topic topic10 = SurveyHelper.AddYesNoFollowupTopic(topic4.Choices[0], "Is an audit log maintained of all access to program source libraries?", "ISO27001_A9.4.5.6", "", new List<string>());
            topic10.NameLocalized = InformInternationalization.NationalizationString(category, "S78", "Is an audit log maintained of all access to program source libraries?");
            Topic topic11 = SurveyHelper.AddYesNoFollowupTopic(topic4.Choices[0], "Is maintaining and copying program source libraries subject to strict control procedures?", "ISO27001_A9.4.5.7", "", new List<string>());
            topic11.NameLocalized = InformInternationalization.NationalizationString(category, "S79", "Is maintaining and copying program source libraries subject to strict control procedures?");
            // The mandatory flags for all seven follow-ups are set together, after each of them
            // has been created and named.
            topic5.IsMandatory = true;
            topic6.IsMandatory = true;
            topic7.IsMandatory = true;
            topic8.IsMandatory = true;
            topic9.IsMandatory = true;
            topic10.IsMandatory = true;
            topic11.IsMandatory = true;

            // The category is appended with the table and both question groups in place.
            survey.Categories.Add(surveyCategory);
        }

        /// <summary>
        /// Builds the A.10 category. It has a mandatory yes/no question on documented cryptography
        /// procedures and, under its Yes, a mandatory free-form description of the cryptographic
        /// policy, including key management.
        /// </summary>
        private static void AddA10Category(Survey survey)
        {
            Category surveyCategory = new Category()
            {
                Name = "CRYPTOGRAPHY (ISO 27001-2013 A.10)",
                Id = "ISO27001_A10",
                Enabled = true,
                NameLocalized = InformInternationalization.NationalizationString(category, "S80", "CRYPTOGRAPHY (ISO 27001-2013 A.10)"),
            };

            // Sole top-level topic of this category.
            Topic topic1 = SurveyHelper.AddYesNoTopic(surveyCategory, "Documented cryptographic controls procedures (ISO 27001-2013 A.10.1)", "ISO27001_A10.1", "Do you have a documented procedure for the use of cryptography in your environment?", new List<string>());
            topic1.IsMandatory = true;
            topic1.NameLocalized = InformInternationalization.NationalizationString(category, "S81", "Documented cryptographic controls procedures (ISO 27001-2013 A.10.1)");
            topic1.InstructionsLocalized = InformInternationalization.NationalizationString(category, "S82", "Do you have a documented procedure for the use of cryptography in your environment?");
            topic1.Choices[0].LabelLocalized = InformInternationalization.NationalizationString(category, "S69", "Yes");
            topic1.Choices[1].LabelLocalized = InformInternationalization.NationalizationString(category, "S70", "No");
            // Attached to topic1's Yes, so the policy description follows only a Yes answer.
            Topic topic2 = SurveyHelper.AddFreeFormFollowupTopic(topic1.Choices[0], "Cryptographic controls procedure description (ISO 27001-2013 A.10.1)", "ISO27001_A10.1.1", "Briefly describe the policy on the use of cryptographic controls including key management. Attach documentation if applicable.", new List<string>());
            topic2.IsMandatory = true;
            topic2.NameLocalized = InformInternationalization.NationalizationString(category, "S83", "Cryptographic controls procedure description (ISO 27001-2013 A.10.1)");
            topic2.InstructionsLocalized = InformInternationalization.NationalizationString(category, "S84", "Briefly describe the policy on the use of cryptographic controls including key management. Attach documentation if applicable.");

            // Appended after A.9.2 and before A.12, as ordered in Generate.
            survey.Categories.Add(surveyCategory);
        }

        /// <summary>
        /// Builds the A.12 category. It has a mandatory yes/no question on documented operating
        /// procedures. It also has a mandatory yes/no question on a backup policy, whose Yes opens
        /// three free-form questions: the backup solution (mandatory), the last successful backup
        /// and the last restore test.
        /// </summary>
        private static void AddA12Category(Survey survey)
        {
            Category surveyCategory = new Category()
            {
                Name = "OPERATIONS SECURITY (ISO 27001-2013 A.12)",
                Id = "ISO27001_A12",
                Enabled = true,
                NameLocalized = InformInternationalization.NationalizationString(category, "S85", "OPERATIONS SECURITY (ISO 27001-2013 A.12)"),
            };

            // A.12.1.1 Documented operating procedures
            Topic topic1 = SurveyHelper.AddYesNoTopic(surveyCategory, "Documented operating procedures (ISO 27001-2013 A.12.1.1)", "ISO27001_A12.1.1", "Do you have documented operating procedures? If \"Yes\", attach the relevant documentation.", new List<string>());
            // Documentation is requested only in the question text; this topic has no follow-up
            // topic.
            topic1.IsMandatory = true;
            topic1.NameLocalized = InformInternationalization.NationalizationString(category, "S86", "Documented operating procedures (ISO 27001-2013 A.12.1.1)");
            topic1.InstructionsLocalized = InformInternationalization.NationalizationString(category, "S87", "Do you have documented operating procedures? If \"Yes\", attach the relevant documentation.");
            topic1.Choices[0].LabelLocalized = InformInternationalization.NationalizationString(category, "S69", "Yes");
            topic1.Choices[1].LabelLocalized = InformInternationalization.NationalizationString(category, "S70", "No");

            // A.12.3.1 Information backup
            Topic topic2 = SurveyHelper.AddYesNoTopic(surveyCategory, "Information backup (ISO 27001-2013 A.12.3.1)", "ISO27001_A12.3.1", "Does your organisation have an information backup policy? If \"Yes\", attach the relevant documentation.", new List<string>());
            topic2.IsMandatory = true;
            topic2.NameLocalized = InformInternationalization.NationalizationString(category, "S88", "Information backup (ISO 27001-2013 A.12.3.1)");
            topic2.InstructionsLocalized = InformInternationalization.NationalizationString(category, "S89", "Does your organisation have an information backup policy? If \"Yes\", attach the relevant documentation.");
            topic2.Choices[0].LabelLocalized = InformInternationalization.NationalizationString(category, "S69", "Yes");
            topic2.Choices[1].LabelLocalized = InformInternationalization.NationalizationString(category, "S70", "No");
            // First of three free-form follow-ups on topic2's Yes, and the only one of them marked
            // mandatory.
            Topic topic3 = SurveyHelper.AddFreeFormFollowupTopic(topic2.Choices[0], "Information backup solution (ISO 27001-2013 A.12.3.1)", "ISO27001_A12.3.1.1", "Name of information backup solution", new List<string>());
            topic3.IsMandatory = true;
            topic3.NameLocalized = InformInternationalization.NationalizationString(category, "S90", "Information backup solution (ISO 27001-2013 A.12.3.1)");
            topic3.InstructionsLocalized = InformInternationalization.NationalizationString(category, "S91", "Name of information backup solution");
            // IsMandatory is never set for this follow-up or the next, so the Topic default
            // applies to both.
            Topic topic4 = SurveyHelper.AddFreeFormFollowupTopic(topic2.Choices[0], "Last successful backup (ISO 27001-2013 A.12.3.1)", "ISO27001_A12.3.1.2", "When was the last successful backup?", new List<string>());
            topic4.NameLocalized = InformInternationalization.NationalizationString(category, "S92", "Last successful backup (ISO 27001-2013 A.12.3.1)");
            topic4.InstructionsLocalized = InformInternationalization.NationalizationString(category, "S93", "When was the last successful backup?");
            // Third follow-up under the same Yes choice, with the same parent as the two before
            // it.
            Topic topic5 = SurveyHelper.AddFreeFormFollowupTopic(topic2.Choices[0], "Last successful restore test (ISO 27001-2013 A.12.3.1)", "ISO27001_A12.3.1.3", "When was the last successful restore test?", new List<string>());
            topic5.NameLocalized = InformInternationalization.NationalizationString(category, "S94", "Last successful restore test (ISO 27001-2013 A.12.3.1)");
            topic5.InstructionsLocalized = InformInternationalization.NationalizationString(category, "S95", "When was the last successful restore test?");

            // Both top-level questions and the three backup follow-ups are in place before the
            // append.
            survey.Categories.Add(surveyCategory);
        }

        /// <summary>
        /// Builds the A.13 category. It has a mandatory yes/no question on network management,
        /// followed by an optional hand-built table of information transfer agreements with two
        /// Yes/No/N/A columns per agreement.
        /// </summary>
        private static void AddA13Category(Survey survey)
        {
            Category surveyCategory = new Category()
            {
                Name = "COMMUNICATIONS SECURITY (ISO 27001-2013 A.13)",
                Id = "ISO27001_A13",
                Enabled = true,
                NameLocalized = InformInternationalization.NationalizationString(category, "S96", "COMMUNICATIONS SECURITY (ISO 27001-2013 A.13)"),
            };

            // A13.1.1 Operational Responsibility for Networks
            Topic topic1 = SurveyHelper.AddYesNoTopic(surveyCategory, "Operational responsibility for networks (ISO 27001-2013 A.13.1.1)", "ISO27001_A13.1.1", "Does your organisation manage and control networks to protect information in systems and applications, including separating operational responsibilities for networks from computer operations?", new List<string>());
            // The only yes/no question in this category, and it has no follow-ups.
            topic1.IsMandatory = true;
            topic1.NameLocalized = InformInternationalization.NationalizationString(category, "S97", "Operational responsibility for networks (ISO 27001-2013 A.13.1.1)");
            topic1.InstructionsLocalized = InformInternationalization.NationalizationString(category, "S98", "Does your organisation manage and control networks to protect information in systems and applications, including separating operational responsibilities for networks from computer operations?");
            topic1.Choices[0].LabelLocalized = InformInternationalization.NationalizationString(category, "S69", "Yes");
            topic1.Choices[1].LabelLocalized = InformInternationalization.NationalizationString(category, "S70", "No");

            // A.13.2.2 Agreements on information transfer
            Topic topic2 = new Topic()
            {
                Id = "A13.2.2",
                Name = "Agreements on information transfer (ISO 27001-2013 A.13.2.2)",
                Style = global::NetworkAssessment.Survey.Util.SurveyHelper.TopicStyle.Table,
                Instructions = "",
            };
            // The initializer sets Instructions to an empty string, and this line replaces it with
            // the full text. Localized key S100 below carries the same text.
            topic2.Instructions = "There should be policies and procedures to protect information that is transferred within and outside of the organisation. Agreements should define the responsibilities for how information is transferred between the organisation and third parties. In the table below, list each agreement between the organisation and a third party that governs the transfer of information. Indicate whether the agreement defines management's responsibilities for ensuring information security. Also indicate whether the agreement details specific technical procedures to ensure security.";
            topic2.NameLocalized = InformInternationalization.NationalizationString(category, "S99", "Agreements on information transfer (ISO 27001-2013 A.13.2.2)");
            topic2.InstructionsLocalized = InformInternationalization.NationalizationString(category, "S100", "There should be policies and procedures to protect information that is transferred within and outside of the organisation. Agreements should define the responsibilities for how information is transferred between the organisation and third parties. In the table below, list each agreement between the organisation and a third party that governs the transfer of information. Indicate whether the agreement defines management's responsibilities for ensuring information security. Also indicate whether the agreement details specific technical procedures to ensure security.");
            topic2.Table = new InformTable();
            // CanAddRows and no rows are created here, so each agreement is entered as a new row.
            topic2.Table.Permissions = SurveyHelper.TablePermissions.CanAddRows;
            topic2.Table.Columns = new List<InformTableColumn>();
            // Text column for the agreement's name. No default value or required flag is set,
            // unlike the interest-group table in A.6.
            topic2.Table.Columns.Add(new InformTableColumn()
            {
                ColumnStyle = global::NetworkAssessment.Survey.Util.SurveyHelper.ColumnStyle.Text,
                Header = "Agreement",
                HeaderLocalized = InformInternationalization.NationalizationString(category, "S101", "Agreement"),
            });
            // Three-option column. The key list S69, S70, S103 lines up position by position with
            // Yes, No and N/A, reusing the yes/no keys and adding S103 for N/A.
            topic2.Table.Columns.Add(new InformTableColumn()
            {
                ColumnStyle = SurveyHelper.ColumnStyle.MultipleChoice,
                Header = "Management responsibilities defined",
                HeaderLocalized = InformInternationalization.NationalizationString(category, "S102", "Management responsibilities defined"),
                Choices = new List<string>() { "Yes", "No", "N/A" },
                ChoicesLocalized = InformInternationalization.NationalizationList(category, new List<string>() { "S69", "S70", "S103" }, new List<string>() { "Yes", "No", "N/A" }),
            });
            // Same choices and keys as the previous column. Each key list is built separately per
            // column, so any change to the options has to be made in both.
            topic2.Table.Columns.Add(new InformTableColumn()
            {
                ColumnStyle = SurveyHelper.ColumnStyle.MultipleChoice,
                Header = "Procedures to ensure traceability and non-repudiation",
                HeaderLocalized = InformInternationalization.NationalizationString(category, "S104", "Procedures to ensure traceability and non-repudiation"),
                Choices = new List<string>() { "Yes", "No", "N/A" },
                ChoicesLocalized = InformInternationalization.NationalizationList(category, new List<string>() { "S69", "S70", "S103" }, new List<string>() { "Yes", "No", "N/A" }),
            });
            // Hand-built table, so it is registered with the category explicitly.
            surveyCategory.Topics.Add(topic2);

            // The category is appended with its yes/no question and the agreements table.
            survey.Categories.Add(surveyCategory);
        }

        /// <summary>
        /// Builds the A.14 category. It has an optional hand-built table of public web applications
        /// with two Yes/No/Cannot Determine columns, followed by a mandatory yes/no question on
        /// in-house development.
        /// </summary>
        private static void AddA14Category(Survey survey)
        {
            Category surveyCategory = new Category()
            {
                Name = "SYSTEM ACQUISITION, DEVELOPMENT AND MAINTENANCE (ISO 27001-2013 A.14)",
                Id = "ISO27001_A14",
                Enabled = true,
                NameLocalized = InformInternationalization.NationalizationString(category, "S105", "SYSTEM ACQUISITION, DEVELOPMENT AND MAINTENANCE (ISO 27001-2013 A.14)"),
            };

            // A14.1.2 Securing applications on public networks
            Topic topic1 = new Topic()
            {
                Id = "A14.1.2",
                Name = "Securing applications on public networks (ISO 27001-2013 A.14.1.2)",
                Style = global::NetworkAssessment.Survey.Util.SurveyHelper.TopicStyle.Table,
                Instructions = "",
            };
            // As in A.13, the empty initializer value is overwritten here with the actual
            // instructions.
            topic1.Instructions = "If your organisation stores or transmits sensitive information on public web-based applications, list those in the table below. Indicate whether the application uses a secure protocol, and whether users must authenticate their identities.";
            topic1.NameLocalized = InformInternationalization.NationalizationString(category, "S106", "Securing applications on public networks (ISO 27001-2013 A.14.1.2)");
            topic1.InstructionsLocalized = InformInternationalization.NationalizationString(category, "S107", "If your organisation stores or transmits sensitive information on public web-based applications, list those in the table below. Indicate whether the application uses a secure protocol, and whether users must authenticate their identities.");
            topic1.Table = new InformTable();
            // CanAddRows and no rows are created, so each web application is entered as a new row.
            topic1.Table.Permissions = SurveyHelper.TablePermissions.CanAddRows;
            topic1.Table.Columns = new List<InformTableColumn>();
            // Text column for the application's URL.
            topic1.Table.Columns.Add(new InformTableColumn()
            {
                ColumnStyle = global::NetworkAssessment.Survey.Util.SurveyHelper.ColumnStyle.Text,
                Header = "Web Application (URL)",
                HeaderLocalized = InformInternationalization.NationalizationString(category, "S108", "Web Application (URL)"),
            });
            // The options Yes, No and Cannot Determine pair with keys S69, S70 and S110. S110 is
            // used only in this category's two choice columns.
            topic1.Table.Columns.Add(new InformTableColumn()
            {
                ColumnStyle = SurveyHelper.ColumnStyle.MultipleChoice,
                Header = "Is a Secure Protocol Employed?",
                HeaderLocalized = InformInternationalization.NationalizationString(category, "S109", "Is a Secure Protocol Employed?"),
                Choices = new List<string>() { "Yes", "No", "Cannot Determine" },
                ChoicesLocalized = InformInternationalization.NationalizationList(category, new List<string>() { "S69", "S70", "S110" }, new List<string>() { "Yes", "No", "Cannot Determine" }),
            });
            // Same choice set and keys as the protocol column, built as a separate list.
            topic1.Table.Columns.Add(new InformTableColumn()
            {
                ColumnStyle = SurveyHelper.ColumnStyle.MultipleChoice,
                Header = "Are Authentication Procedures Employed?",
                HeaderLocalized = InformInternationalization.NationalizationString(category, "S111", "Are Authentication Procedures Employed?"),
                Choices = new List<string>() { "Yes", "No", "Cannot Determine" },
                ChoicesLocalized = InformInternationalization.NationalizationList(category, new List<string>() { "S69", "S70", "S110" }, new List<string>() { "Yes", "No", "Cannot Determine" }),
            });
            // Registered explicitly, before topic2 is created.
            surveyCategory.Topics.Add(topic1);

            // A14.2 In-house Development
            Topic topic2 = SurveyHelper.AddYesNoTopic(surveyCategory, "In-house Development (ISO 27001-2013 A.14.2)", "ISO27001_A14.2", "Does your organisation perform in-house development?", new List<string>());
            // The in-house development question has no follow-ups; only its Yes and No labels are
            // localized.
            topic2.IsMandatory = true;
            topic2.NameLocalized = InformInternationalization.NationalizationString(category, "S112", "In-house Development (ISO 27001-2013 A.14.2)");
            topic2.InstructionsLocalized = InformInternationalization.NationalizationString(category, "S113", "Does your organisation perform in-house development?");
            topic2.Choices[0].LabelLocalized = InformInternationalization.NationalizationString(category, "S69", "Yes");
            topic2.Choices[1].LabelLocalized = InformInternationalization.NationalizationString(category, "S70", "No");

            // Appended after A.13, as ordered in Generate.
            survey.Categories.Add(surveyCategory);
        }

        /// <summary>
        /// Builds the A.16 category. It has a mandatory yes/no question on documented incident
        /// management and, under its Yes, a mandatory free-form description of that system.
        /// </summary>
        private static void AddA16Category(Survey survey)
        {
            Category surveyCategory = new Category()
            {
                Name = "INFORMATION SECURITY INCIDENT MANAGEMENT (ISO 27001-2013 A.16)",
                Id = "ISO27001_A16",
                Enabled = true,
                NameLocalized = InformInternationalization.NationalizationString(category, "S114", "INFORMATION SECURITY INCIDENT MANAGEMENT (ISO 27001-2013 A.16)"),
            };

            // Sole top-level topic; its description follow-up is created next.
            Topic topic1 = SurveyHelper.AddYesNoTopic(surveyCategory, "Documented information security incident management system (ISO 27001-2013 A.16)", "ISO27001_A16", "Do you have a documented procedure for information security incident management?", new List<string>());
            topic1.IsMandatory = true;
            topic1.NameLocalized = InformInternationalization.NationalizationString(category, "S115", "Documented information security incident management system (ISO 27001-2013 A.16)");
            topic1.InstructionsLocalized = InformInternationalization.NationalizationString(category, "S116", "Do you have a documented procedure for information security incident management?");
            topic1.Choices[0].LabelLocalized = InformInternationalization.NationalizationString(category, "S69", "Yes");
            topic1.Choices[1].LabelLocalized = InformInternationalization.NationalizationString(category, "S70", "No");
            // Attached to topic1's Yes, like the description follow-ups in A.8, A.9.2 and A.10.
            Topic topic2 = SurveyHelper.AddFreeFormFollowupTopic(topic1.Choices[0], "Information security incident management system description (ISO 27001-2013 A.16)", "ISO27001_A16.1", "Briefly describe the information security incident management system. Attach documentation if applicable.", new List<string>());
            topic2.IsMandatory = true;
            topic2.NameLocalized = InformInternationalization.NationalizationString(category, "S117", "Information security incident management system description (ISO 27001-2013 A.16)");
            topic2.InstructionsLocalized = InformInternationalization.NationalizationString(category, "S118", "Briefly describe the information security incident management system. Attach documentation if applicable.");
            // Appended directly after the follow-up is set up.
            survey.Categories.Add(surveyCategory);
        }

        /// <summary>
        /// Builds the A.17 category with two independent mandatory yes/no questions, one on a
        /// business continuity plan and one on redundancy of processing facilities. Neither
        /// question has follow-ups.
        /// </summary>
        private static void AddA17Category(Survey survey)
        {
            Category surveyCategory = new Category()
            {
                Name = "BUSINESS CONTINUITY MANAGEMENT (ISO 27001-2013 A.17)",
                Id = "ISO27001_A17",
                Enabled = true,
                NameLocalized = InformInternationalization.NationalizationString(category, "S119", "BUSINESS CONTINUITY MANAGEMENT (ISO 27001-2013 A.17)"),
            };

            // Documentation is requested in the question text; no separate free-form topic asks
            // where it is kept.
            Topic topic1 = SurveyHelper.AddYesNoTopic(surveyCategory, "Documented Business Continuity Plan (ISO 27001-2013 A.17.1)", "ISO27001_A17.1", "Do you have a documented Business Continuity Plan? Attach documentation if applicable.", new List<string>());
            topic1.IsMandatory = true;
            topic1.NameLocalized = InformInternationalization.NationalizationString(category, "S120", "Documented Business Continuity Plan (ISO 27001-2013 A.17.1)");
            topic1.InstructionsLocalized = InformInternationalization.NationalizationString(category, "S121", "Do you have a documented Business Continuity Plan? Attach documentation if applicable.");
            topic1.Choices[0].LabelLocalized = InformInternationalization.NationalizationString(category, "S69", "Yes");
            topic1.Choices[1].LabelLocalized = InformInternationalization.NationalizationString(category, "S70", "No");
            // Second top-level question of the category, not nested under the first.
            Topic topic2 = SurveyHelper.AddYesNoTopic(surveyCategory, "Redundancies for Information Processing Facilities (ISO 27001-2013 A.17.2)", "ISO27001_A17.2", "Are information processing facilities implemented with redundancy sufficient to meet availability requirements?", new List<string>());
            topic2.IsMandatory = true;
            topic2.NameLocalized = InformInternationalization.NationalizationString(category, "S122", "Redundancies for Information Processing Facilities (ISO 27001-2013 A.17.2)");
            topic2.InstructionsLocalized = InformInternationalization.NationalizationString(category, "S123", "Are information processing facilities implemented with redundancy sufficient to meet availability requirements?");
            topic2.Choices[0].LabelLocalized = InformInternationalization.NationalizationString(category, "S69", "Yes");
            topic2.Choices[1].LabelLocalized = InformInternationalization.NationalizationString(category, "S70", "No");
            // The category holds just these two questions when it is appended.
            survey.Categories.Add(surveyCategory);
        }

        /// <summary>
        /// Builds the A.18 category with a single free-form question asking for applicable
        /// legislation other than GDPR, one per line.
        /// </summary>
        private static void AddA18Category(Survey survey)
        {
            Category surveyCategory = new Category()
            {
                Name = "COMPLIANCE (ISO 27001-2013 A.18)",
                Id = "ISO27001_A18",
                Enabled = true,
                NameLocalized = InformInternationalization.NationalizationString(category, "S126", "COMPLIANCE (ISO 27001-2013 A.18)"),
            };

            // Top-level free-form topic created with the category as its parent. IsMandatory is
            // not assigned here, so the Topic default applies.
            Topic topic1 = SurveyHelper.AddFreeFormTopic(surveyCategory, "Applicable legislation (ISO 27001-2013 A.18.1.1)", "ISO27001_A18.1.1", "List all applicable legislation (one per line) other than GDPR that are relevant.", new List<string>());
            // The category name uses S126, while this topic uses S124 and S125, so key numbers
            // need not follow the order in which items are built.
            topic1.NameLocalized = InformInternationalization.NationalizationString(category, "S124", "Applicable legislation (ISO 27001-2013 A.18.1.1)");
            topic1.InstructionsLocalized = InformInternationalization.NationalizationString(category, "S125", "List all applicable legislation (one per line) other than GDPR that are relevant.");
            // Last builder called by Generate, so this category ends survey.Categories.
            survey.Categories.Add(surveyCategory);
        }



    }
}
