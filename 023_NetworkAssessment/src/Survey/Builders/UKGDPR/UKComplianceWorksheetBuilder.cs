/*
 * Builds the UK GDPR compliance questionnaire as an in-memory Model.Survey. Generate creates the
 * survey shell, then calls eight private builders in a fixed order; each one creates one Category,
 * fills it with topics and appends it to survey.Categories. Most displayed strings are set twice:
 * once as plain English, and once as a localized value from InformInternationalization, looked up
 * under the shared category constant with an "S" key and the English text. Topics either come from
 * SurveyHelper factories (yes/no questions, and follow-ups chained to a Yes choice) or are built
 * directly as free-form or table topics. After every category exists, Generate marks topics
 * mandatory, exempts the privacy checklist and fills section numbers, so those steps must stay
 * after the builder calls.
 */
using NetworkAssessment.Survey.Builders.GDPR;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using System.Collections.Generic;
using System.Linq;

namespace NetworkAssessment.Survey.Builders.UKGDPR
{
    /// <summary>
    /// Stateless apart from the constant below. Every builder writes only into the survey it is
    /// given, so each Generate call produces an independent questionnaire.
    /// </summary>
    public static class UKComplianceWorksheetBuilder
    {
        /// <summary>
        /// This is the localization group passed to every NationalizationString and
        /// NationalizationList call here. Generate also passes it as the English text for the
        /// survey's own localized name, so changing it changes both the lookup group and that text.
        /// </summary>
        private const string category = "UK GDPR Compliance Questionnaire";

        /// <summary>
        /// Appends category ukgdpr1, which holds two free-form topics for the officer's name and
        /// contact details. Both topics are built directly rather than through a SurveyHelper
        /// factory, so they reach the category only through the Topics.Add calls at the end.
        /// </summary>
        private static void AddDataProtectionOfficerCategory(Model.Survey survey)
        {
            // Enabled is set to true on every category in this class, and each Id follows the
            // ukgdprN pattern from 1 to 8.
            Category categoryGdpr1 = new Category()
            {
                Name = "DATA PROTECTION OFFICER",
                Id = "ukgdpr1",
                Enabled = true,
                NameLocalized = InformInternationalization.NationalizationString(category, "S65", "DATA PROTECTION OFFICER")
            };
            // The plain Instructions and the English text passed with key S66 are the same literal
            // written twice. A wording change must be made in both places or the two versions
            // drift apart.
            categoryGdpr1.Instructions = "Except in certain cases, UK GDPR requires that each organisation designate a Data Protection Officer whose duties include informing and advising the organisation on their obligations pursuant to the Regulation and act as the point of contact for the supervisory authority.";
            categoryGdpr1.InstructionsLocalized = InformInternationalization.NationalizationString(category, "S66", "Except in certain cases, UK GDPR requires that each organisation designate a Data Protection Officer whose duties include informing and advising the organisation on their obligations pursuant to the Regulation and act as the point of contact for the supervisory authority.");

            // Built with TopicStyle.FreeForm through an object initializer, so Instructions,
            // IsMandatory and both localized strings are assigned field by field below, unlike the
            // factory-made topics in later categories.
            Topic gdpr1Topic1 = new Topic()
            {
                Name = "DPO Name",
                Id = "UK_GDPR_DATAOFF_NAME",
                Style = SurveyHelper.TopicStyle.FreeForm
            };
            gdpr1Topic1.Instructions = "Enter the name of the designated Data Protection Officer.";
            // Set explicitly here, and Generate later requests every topic mandatory through
            // SetAllTopicsMandatory as well, so this flag does not distinguish these topics from
            // the rest.
            gdpr1Topic1.IsMandatory = true;
            gdpr1Topic1.NameLocalized = InformInternationalization.NationalizationString(category, "S67", "DPO Name");
            gdpr1Topic1.InstructionsLocalized = InformInternationalization.NationalizationString(category, "S68", "Enter the name of the designated Data Protection Officer.");

            // Same construction as the name topic. Its localization keys S69 and S70 continue the
            // S67/S68 pair used for the name.
            Topic gdpr1Topic2 = new Topic()
            {
                Name = "DPO Contact",
                Id = "UK_GDPR_DATAOFF_CONTACT",
                Style = SurveyHelper.TopicStyle.FreeForm
            };
            gdpr1Topic2.Instructions = "Enter the contact information for the designated Data Protection Officer.";
            gdpr1Topic2.IsMandatory = true;
            gdpr1Topic2.NameLocalized = InformInternationalization.NationalizationString(category, "S69", "DPO Contact");
            gdpr1Topic2.InstructionsLocalized = InformInternationalization.NationalizationString(category, "S70", "Enter the contact information for the designated Data Protection Officer.");

            // The order of these two Add calls fixes the order of the Topics list: name first,
            // then contact.
            categoryGdpr1.Topics.Add(gdpr1Topic1);
            categoryGdpr1.Topics.Add(gdpr1Topic2);

            // Add the category to the survey
            survey.Categories.Add(categoryGdpr1);
        }

        /// <summary>
        /// Appends ukgdpr2 with six yes/no statements, one per processing principle. Each topic
        /// comes from SurveyHelper.AddYesNoTopic, which is handed the category itself, so no
        /// Topics.Add call appears here. Each returned topic then gets its localized name,
        /// instructions and the two answer labels.
        /// </summary>
        private static void AddPrinciplesCategory(Model.Survey survey)
        {
            // Category GDPR 2
            Category categoryGdpr2 = new Category()
            {
                Name = "PRINCIPLES RELATING TO PROCESSING OF PERSONAL DATA",
                Id = "ukgdpr2",
                Enabled = true,
                NameLocalized = InformInternationalization.NationalizationString(category, "S51", "PRINCIPLES RELATING TO PROCESSING OF PERSONAL DATA")
            };
            // The category instructions use the key pair S51/S52, and the six topics continue the
            // numbering from S53 to S64.
            categoryGdpr2.Instructions = "UK GDPR lays out a particular set of principles to related to the processing of personal data. Use this questionnaire to indicate your understanding of these principles and that the personal data collected by your organisation adheres to these principals.";
            categoryGdpr2.InstructionsLocalized = InformInternationalization.NationalizationString(category, "S52", "UK GDPR lays out a particular set of principles to related to the processing of personal data. Use this questionnaire to indicate your understanding of these principles and that the personal data collected by your organisation adheres to these principals.");

            // GDPR 2.1
            Topic gdpr2Topic1 = SurveyHelper.AddYesNoTopic(categoryGdpr2, "Lawfulness, Fairness, and Transparency", "UK_GDPR_PPL_1",
                "Personal data is processed lawfully, fairly and in a transparent manner in relation to the data subject ", new List<string>());
            // Keys pair up per topic: the odd key holds the name and the next even key the
            // instructions. Here that is S53/S54, and the sixth topic ends with S63/S64.
            gdpr2Topic1.NameLocalized = InformInternationalization.NationalizationString(category, "S53", "Lawfulness, Fairness, and Transparency");
            // The English text passed here keeps the trailing space of the instructions argument
            // given to AddYesNoTopic, so both versions hold the same literal.
            gdpr2Topic1.InstructionsLocalized = InformInternationalization.NationalizationString(category, "S54", "Personal data is processed lawfully, fairly and in a transparent manner in relation to the data subject ");
            // The code treats Choices[0] as Yes and Choices[1] as No, so AddYesNoTopic has to
            // create at least two choices in that order. Fewer would fail on the index, and a
            // different order would put the wrong label on an answer.
            gdpr2Topic1.Choices[0].LabelLocalized = InformInternationalization.NationalizationString(category, "S7", "Yes");
            // Keys S7 and S8 are shared by every yes/no label in this class and by the processor
            // table choices, so changing their translations changes all of them.
            gdpr2Topic1.Choices[1].LabelLocalized = InformInternationalization.NationalizationString(category, "S8", "No");

            // GDPR 2.2
            Topic gdpr2Topic2 = SurveyHelper.AddYesNoTopic(categoryGdpr2, "Purpose Limitation", "UK_GDPR_PPL_2", 
                "Personal data is collected for specified, explicit and legitimate purposes and not further processed in a manner that is incompatible with those purposes. (Further processing for archiving purposes in the public interest, scientific or historical research purposes or statistical purposes shall, in accordance with Article 89(1), not be considered to be incompatible with the initial purposes.)", new List<string>());
            // As with the first principle, the instructions text is passed twice, once to
            // AddYesNoTopic and once with key S56, including the Article 89(1) parenthesis.
            gdpr2Topic2.NameLocalized = InformInternationalization.NationalizationString(category, "S55", "Purpose Limitation");
            gdpr2Topic2.InstructionsLocalized = InformInternationalization.NationalizationString(category, "S56", "Personal data is collected for specified, explicit and legitimate purposes and not further processed in a manner that is incompatible with those purposes. (Further processing for archiving purposes in the public interest, scientific or historical research purposes or statistical purposes shall, in accordance with Article 89(1), not be considered to be incompatible with the initial purposes.)");
            gdpr2Topic2.Choices[0].LabelLocalized = InformInternationalization.NationalizationString(category, "S7", "Yes");
            gdpr2Topic2.Choices[1].LabelLocalized = InformInternationalization.NationalizationString(category, "S8", "No");

            // GDPR 2.3
            Topic gdpr2Topic3 = SurveyHelper.AddYesNoTopic(categoryGdpr2, "Data Minimisation", "UK_GDPR_PPL_3",
                "Personal data is adequate, relevant, and limited to what is necessary in relation to the purposes for which they are processed", new List<string>());
            gdpr2Topic3.NameLocalized = InformInternationalization.NationalizationString(category, "S57", "Data Minimisation");
            gdpr2Topic3.InstructionsLocalized = InformInternationalization.NationalizationString(category, "S58", "Personal data is adequate, relevant, and limited to what is necessary in relation to the purposes for which they are processed");
            gdpr2Topic3.Choices[0].LabelLocalized = InformInternationalization.NationalizationString(category, "S7", "Yes");
            gdpr2Topic3.Choices[1].LabelLocalized = InformInternationalization.NationalizationString(category, "S8", "No");

            // GDPR 2.4
            Topic gdpr2Topic4 = SurveyHelper.AddYesNoTopic(categoryGdpr2, "Accuracy", "UK_GDPR_PPL_4",
                "Personal data is accurate and, where necessary, kept up to date. Every reasonable step is taken to ensure that personal data that is inaccurate, having regard to the purposes for which it is processed, is erased or rectified without delay.", new List<string>());
            gdpr2Topic4.NameLocalized = InformInternationalization.NationalizationString(category, "S59", "Accuracy");
            gdpr2Topic4.InstructionsLocalized = InformInternationalization.NationalizationString(category, "S60", "Personal data is accurate and, where necessary, kept up to date. Every reasonable step is taken to ensure that personal data that is inaccurate, having regard to the purposes for which it is processed, is erased or rectified without delay.");
            gdpr2Topic4.Choices[0].LabelLocalized = InformInternationalization.NationalizationString(category, "S7", "Yes");
            gdpr2Topic4.Choices[1].LabelLocalized = InformInternationalization.NationalizationString(category, "S8", "No");

            // GDPR 2.5
            Topic gdpr2Topic5 = SurveyHelper.AddYesNoTopic(categoryGdpr2, "Storage Limitation", "UK_GDPR_PPL_5",
                "Personal data is kept in a form which permits identification of data subjects for no longer than is necessary for the purposes for which the personal data are processed. (Personal data may be stored for longer periods insofar as the personal data will be processed solely for archiving purposes in the public interest, scientific or historical research purposes or statistical purposes in accordance with Article 89(1), subject to implementation of the appropriate technical and organisational measures required by this Regulation in order to safeguard the rights and freedoms of the data subject.)", new List<string>());
            gdpr2Topic5.NameLocalized = InformInternationalization.NationalizationString(category, "S61", "Storage Limitation");
            gdpr2Topic5.InstructionsLocalized = InformInternationalization.NationalizationString(category, "S62", "Personal data is kept in a form which permits identification of data subjects for no longer than is necessary for the purposes for which the personal data are processed. (Personal data may be stored for longer periods insofar as the personal data will be processed solely for archiving purposes in the public interest, scientific or historical research purposes or statistical purposes in accordance with Article 89(1), subject to implementation of the appropriate technical and organisational measures required by this Regulation in order to safeguard the rights and freedoms of the data subject.)");
            gdpr2Topic5.Choices[0].LabelLocalized = InformInternationalization.NationalizationString(category, "S7", "Yes");
            gdpr2Topic5.Choices[1].LabelLocalized = InformInternationalization.NationalizationString(category, "S8", "No");

            // GDPR 2.6
            Topic gdpr2Topic6 = SurveyHelper.AddYesNoTopic(categoryGdpr2, "Integrity and Confidentiality", "UK_GDPR_PPL_6",
                "Personal data is processed in a manner that ensures appropriate security of the personal data, including protection against unauthorised or unlawful processing and against accidental loss, destruction or damage, using appropriate technical or organisational measures", new List<string>());
            // Last of the six principle topics; adding a seventh would need its own name and
            // instructions keys plus the same S7/S8 label assignments.
            gdpr2Topic6.NameLocalized = InformInternationalization.NationalizationString(category, "S63", "Integrity and Confidentiality");
            gdpr2Topic6.InstructionsLocalized = InformInternationalization.NationalizationString(category, "S64", "Personal data is processed in a manner that ensures appropriate security of the personal data, including protection against unauthorised or unlawful processing and against accidental loss, destruction or damage, using appropriate technical or organisational measures");
            gdpr2Topic6.Choices[0].LabelLocalized = InformInternationalization.NationalizationString(category, "S7", "Yes");
            gdpr2Topic6.Choices[1].LabelLocalized = InformInternationalization.NationalizationString(category, "S8", "No");

            // Add Category to Survey
            survey.Categories.Add(categoryGdpr2);
        }

        /// <summary>
        /// Appends ukgdpr3, whose only topic is an open table where respondents add one row per use
        /// of personal data. The category sets no Instructions, and the topic is built directly, so
        /// its table, permission and five columns are created here.
        /// </summary>
        private static void AddPersonalDataUseCategory(Model.Survey survey)
        {
            Category categoryGdpr3 = new Category()
            {
                Name = "PERSONAL DATA USE",
                Id = "ukgdpr3",
                Enabled = true,
                NameLocalized = InformInternationalization.NationalizationString(category, "S42", "PERSONAL DATA USE")
            };

            // TopicStyle.Table topics carry their content in the Table property assigned below,
            // not in Choices.
            Topic gdpr3Topic1 = new Topic()
            {
                Name = "Personal Data Use",
                Id = "UK_GDPR_PERSONAL_USE",
                Style = SurveyHelper.TopicStyle.Table
            };
            // The topic name uses key S71 while these instructions use S43, so this topic does not
            // follow the odd/even name/instructions pairing of the principles category.
            gdpr3Topic1.Instructions = "Please state the reason for use of Personal Data from United Kingdom persons. In each case of use, please indicate the purpose of the collection of data and if the data is the minimum necessary to achieve the processing goals.";
            gdpr3Topic1.NameLocalized = InformInternationalization.NationalizationString(category, "S71", "Personal Data Use");
            gdpr3Topic1.InstructionsLocalized = InformInternationalization.NationalizationString(category, "S43", "Please state the reason for use of Personal Data from United Kingdom persons. In each case of use, please indicate the purpose of the collection of data and if the data is the minimum necessary to achieve the processing goals.");
            // No Rows list is assigned, so the table starts empty. CanAddRows on the next line
            // lets respondents add rows, unlike the privacy checklist, which uses None and
            // supplies fixed rows.
            gdpr3Topic1.Table = new InformTable();
            gdpr3Topic1.Table.Permissions = SurveyHelper.TablePermissions.CanAddRows;
            gdpr3Topic1.Table.Columns = new List<InformTableColumn>();
            // The order of the Columns list is fixed by the order of these Add calls: description,
            // purpose, minimum-necessary, consent, how.
            gdpr3Topic1.Table.Columns.Add(new InformTableColumn()
            {
                Header = "Description of Personal Data",
                HeaderLocalized = InformInternationalization.NationalizationString(category, "S44", "Description of Personal Data"),
                ColumnStyle = SurveyHelper.ColumnStyle.Text,
                Defaultvalue = ""
            });
            // Only this column and the final How? column set IsRequired to false. The other three
            // leave it at whatever default InformTableColumn has.
            gdpr3Topic1.Table.Columns.Add(new InformTableColumn()
            {
                Header = "Processing Purpose",
                HeaderLocalized = InformInternationalization.NationalizationString(category, "S45", "Processing Purpose"),
                ColumnStyle = SurveyHelper.ColumnStyle.Text,
                Defaultvalue = "",
                IsRequired = false
            });
            // Choice columns pair an English Choices list with ChoicesLocalized from
            // NationalizationList, which receives parallel key and text lists. The two lists must
            // stay the same length and order, for example S49 with Yes and S50 with No. These
            // columns use S49/S50, not the S7/S8 keys used for yes/no topic labels.
            gdpr3Topic1.Table.Columns.Add(new InformTableColumn()
            {
                Header = "Minimum Necessary?",
                HeaderLocalized = InformInternationalization.NationalizationString(category, "S46", "Minimum Necessary?"),
                ColumnStyle = SurveyHelper.ColumnStyle.MultipleChoice,
                Choices = new List<string>() { "Yes", "No" },
                ChoicesLocalized = InformInternationalization.NationalizationList(category, new List<string>() { "S49", "S50" }, new List<string>() { "Yes", "No" })
            });
            // Same choice setup and keys as the minimum-necessary column. Its answer is explained
            // in free text in the How? column that follows.
            gdpr3Topic1.Table.Columns.Add(new InformTableColumn()
            {
                Header = "Is consent provided?",
                HeaderLocalized = InformInternationalization.NationalizationString(category, "S47", "Is consent provided?"),
                ColumnStyle = SurveyHelper.ColumnStyle.MultipleChoice,
                Choices = new List<string>() { "Yes", "No" },
                ChoicesLocalized = InformInternationalization.NationalizationList(category, new List<string>() { "S49", "S50" }, new List<string>() { "Yes", "No" })
            });
            gdpr3Topic1.Table.Columns.Add(new InformTableColumn()
            {
                Header = "How?",
                HeaderLocalized = InformInternationalization.NationalizationString(category, "S48", "How?"),
                ColumnStyle = SurveyHelper.ColumnStyle.Text,
                Defaultvalue = "",
                IsRequired = false
            });

            // This table topic was not created by a SurveyHelper factory, so it reaches the
            // category only through this Add.
            categoryGdpr3.Topics.Add(gdpr3Topic1);

            // Add Category to Survey
            survey.Categories.Add(categoryGdpr3);
        }

        /// <summary>
        /// Appends ukgdpr4 with one yes/no question about collecting data from children and a
        /// follow-up on parental consent. The category sets no Instructions. The follow-up is
        /// created from the question's first choice rather than from the category, which chains it
        /// under the Yes answer.
        /// </summary>
        private static void AddChildConsentCategory(Model.Survey survey)
        {
            Category categoryGdpr4 = new Category()
            {
                Name = "CHILD CONSENT",
                Id = "ukgdpr4",
                Enabled = true,
                NameLocalized = InformInternationalization.NationalizationString(category, "S37", "CHILD CONSENT")
            };

            // Question 5.1
            Topic gdpr5Topic1 = SurveyHelper.AddYesNoTopic(categoryGdpr4, "Collection from minors", "UK_GDPR_CHILD_CONSENT",
                "Does your organisation collect data from children under the age of 13?", new List<string>());
            // The localization keys in this category run from S37 to S41, with the shared S7/S8
            // keys for the answers.
            gdpr5Topic1.NameLocalized = InformInternationalization.NationalizationString(category, "S38", "Collection from minors");
            gdpr5Topic1.InstructionsLocalized = InformInternationalization.NationalizationString(category, "S39", "Does your organisation collect data from children under the age of 13?");
            gdpr5Topic1.Choices[0].LabelLocalized = InformInternationalization.NationalizationString(category, "S7", "Yes");
            gdpr5Topic1.Choices[1].LabelLocalized = InformInternationalization.NationalizationString(category, "S8", "No");

            // Question 5.1a
            Topic gdpr5Topic1a = SurveyHelper.AddYesNoFollowupTopic(gdpr5Topic1.Choices[0], "Parental Consent", "UK_GDPR_PARENT_CONSENT",
                "Do you acquire consent through the holder of parental responsibility?", new List<string>());
            // AddYesNoFollowupTopic is handed Choices[0], which the lines above label Yes, so
            // moving that label to another index would also move where the follow-up hangs.
            gdpr5Topic1a.NameLocalized = InformInternationalization.NationalizationString(category, "S40", "Parental Consent");
            gdpr5Topic1a.InstructionsLocalized = InformInternationalization.NationalizationString(category, "S41", "Do you acquire consent through the holder of parental responsibility?");
            // The follow-up gets the same relabeling by index as a top-level yes/no topic, which
            // relies on its choices also being created in Yes-then-No order.
            gdpr5Topic1a.Choices[0].LabelLocalized = InformInternationalization.NationalizationString(category, "S7", "Yes");
            gdpr5Topic1a.Choices[1].LabelLocalized = InformInternationalization.NationalizationString(category, "S8", "No");

            // Add Category to Survey
            survey.Categories.Add(categoryGdpr4);
        }

        /// <summary>
        /// Appends ukgdpr5 with a yes/no question about special-category data. A follow-up chained
        /// under its Yes choice asks whether explicit consent is obtained. The category sets no
        /// Instructions, and its keys run from S32 to S36.
        /// </summary>
        private static void AddSpecialCategoriesCategory(Model.Survey survey)
        {
            Category categoryGdpr5 = new Category()
            {
                Name = "SPECIAL CATEGORIES OF PERSONAL DATA",
                Id = "ukgdpr5",
                Enabled = true,
                NameLocalized = InformInternationalization.NationalizationString(category, "S32", "SPECIAL CATEGORIES OF PERSONAL DATA")
            };

            // Question 1.1
            Topic gdpr1Topic1 = SurveyHelper.AddYesNoTopic(categoryGdpr5, "Special Personal Data", "UK_GDPR_SPECIAL_PPL",
                "Does your organisation collect data that would reveal the racial or ethnic origin, political opinions, religious or philosophical beliefs, trade union membership, genetic data, biometric data for the purpose of uniquely identifying a natural person, data concerning health, or data concerning a natural person's sex life or sexual orientation? ", new List<string>());
            gdpr1Topic1.NameLocalized = InformInternationalization.NationalizationString(category, "S33", "Special Personal Data");
            // The English text here is a separate literal from the instructions argument above;
            // editing the question means updating both.
            gdpr1Topic1.InstructionsLocalized = InformInternationalization.NationalizationString(category, "S34", "Does your organisation collect data that would reveal the racial or ethnic origin, political opinions, religious or philosophical beliefs, trade union membership, genetic data, biometric data for the purpose of uniquely identifying a natural person, data concerning health, or data concerning a natural person's sex life or sexual orientation?");
            gdpr1Topic1.Choices[0].LabelLocalized = InformInternationalization.NationalizationString(category, "S7", "Yes");
            gdpr1Topic1.Choices[1].LabelLocalized = InformInternationalization.NationalizationString(category, "S8", "No");

            // Question 1.1b
            Topic gdpr1Topic1b = SurveyHelper.AddYesNoFollowupTopic(gdpr1Topic1.Choices[0], "Explicit Consent", "UK_GDPR_SPECIAL_PPL_CONSENT",
                "Do you acquire explicit consent for such processing", new List<string>());
            gdpr1Topic1b.NameLocalized = InformInternationalization.NationalizationString(category, "S35", "Explicit Consent");
            // This follow-up is attached to gdpr1Topic1.Choices[0], the Yes choice of the question
            // above, in the same way as the parental consent follow-up.
            gdpr1Topic1b.InstructionsLocalized = InformInternationalization.NationalizationString(category, "S36", "Do you acquire explicit consent for such processing");
            gdpr1Topic1b.Choices[0].LabelLocalized = InformInternationalization.NationalizationString(category, "S7", "Yes");
            gdpr1Topic1b.Choices[1].LabelLocalized = InformInternationalization.NationalizationString(category, "S8", "No");

            // Add Category to Survey
            survey.Categories.Add(categoryGdpr5);
        }

        /// <summary>
        /// Appends ukgdpr6, a fixed checklist table with a checkbox column, a read-only text column
        /// and 13 rows added through SurveyHelper.AddInformTableChecklistRow. The rows are then
        /// localized by position, so the two runs of statements below must stay in the same order.
        /// Generate later clears the mandatory flag on this topic by its Id.
        /// </summary>
        private static void AddPrivacyPolicyCategory(Model.Survey survey)
        {
            Category categoryGdpr6 = new Category()
            {
                Name = "PRIVACY POLICY REVIEW",
                Id = "ukgdpr6",
                Enabled = true,
                NameLocalized = InformInternationalization.NationalizationString(category, "S15", "PRIVACY POLICY REVIEW")
            };
            // The category instructions use key S16, and the keys in this category run from S15 to
            // S31.
            categoryGdpr6.Instructions = "To comply with requirements of UK GDPR related to obtaining consent from the data subject, the following items should be clearly identified within the information presented to the data subject at the time of consent. Please verify the following items are present in the policy.";
            categoryGdpr6.InstructionsLocalized = InformInternationalization.NationalizationString(category, "S16", "To comply with requirements of UK GDPR related to obtaining consent from the data subject, the following items should be clearly identified within the information presented to the data subject at the time of consent. Please verify the following items are present in the policy.");



            // grid, not a question
            Topic gdpr6Topic1 = new Topic()
            {
                Name = "Privacy Policy Review Checklist",
                Id = "UK_GDPR_PRIVACY_REVIEW_TABLE",
                Style = SurveyHelper.TopicStyle.Table,
            };
            // Three literals are joined with leading spaces, which yields the same single-line
            // text that is passed with key S18 below.
            gdpr6Topic1.Instructions = "The list below details elements that must be present within your organisation's privacy policy."
                + " First review the list of items below. Then check whether each item below is communicated within the policy."
                + " Check the box next to the item if it is expressed within the privacy policy.";
            gdpr6Topic1.NameLocalized = InformInternationalization.NationalizationString(category, "S17", "Privacy Policy Review Checklist");
            gdpr6Topic1.InstructionsLocalized = InformInternationalization.NationalizationString(category, "S18", "The list below details elements that must be present within your organisation's privacy policy. First review the list of items below. Then check whether each item below is communicated within the policy. Check the box next to the item if it is expressed within the privacy policy.");

            gdpr6Topic1.Table = new InformTable();
            // None pairs with the fixed row list built below, unlike the CanAddRows tables in this
            // class. Both column headers are a single space and have no localized header.
            gdpr6Topic1.Table.Permissions = SurveyHelper.TablePermissions.None;
            gdpr6Topic1.Table.Columns = new List<InformTableColumn>() {
                    new InformTableColumn()
                    {
                        // Index 0 is the checkbox and index 1 the read-only text. The localization
                        // block below writes to Cells[1], so that cell has to hold the statement
                        // in every row.
                        ColumnStyle = SurveyHelper.ColumnStyle.CheckBox,
                        Header = " "
                    },
                    new InformTableColumn()
                    {
                        ColumnStyle = SurveyHelper.ColumnStyle.ReadOnly,
                        Header = " "
                    }
                };

            // Rows is set to an empty list before the helper calls, so the positional indexes
            // below start at 0. They rely on each call appending exactly one row at the end.
            gdpr6Topic1.Table.Rows = new List<InformTableRow>();
            SurveyHelper.AddInformTableChecklistRow(gdpr6Topic1.Table, "Identity and Contact Details - the identity and the contact details of the controller and, where applicable, of the controller's representative.");
            SurveyHelper.AddInformTableChecklistRow(gdpr6Topic1.Table, "DPO Contact Details - the contact details of the data protection officer, where applicable.");
            SurveyHelper.AddInformTableChecklistRow(gdpr6Topic1.Table, "Purpose for Processing Personal Data - the purposes of the processing for which the personal data are intended as well as the legal basis for the processing.");
            SurveyHelper.AddInformTableChecklistRow(gdpr6Topic1.Table, "Legitimate Interest - where the processing is based on point (f) of Article 6(1), the legitimate interests pursued by the controller or by a third party.");
            SurveyHelper.AddInformTableChecklistRow(gdpr6Topic1.Table, "Recipients of Personal Data - the recipients or categories of recipients of the personal data, if any.");
            SurveyHelper.AddInformTableChecklistRow(gdpr6Topic1.Table, "Intent to Transfer (if applicable) - where applicable, the fact that the controller intends to transfer personal data to a third country or international organisation and the existence or absence of an adequacy decision by the Commission, or in the case of transfers referred to in Article 46 or 47, or the second subparagraph of Article 49(1), reference to the appropriate or suitable safeguards and the means by which to obtain a copy of them or where they have been made available.");
            SurveyHelper.AddInformTableChecklistRow(gdpr6Topic1.Table, "Retention Period - the period for which the personal data will be stored, or if that is not possible, the criteria used to determine that period.");
            SurveyHelper.AddInformTableChecklistRow(gdpr6Topic1.Table, "Access and Erasure Rights - the existence of the right to request from the controller access to and rectification or erasure of personal data or restriction of processing concerning the data subject or to object to processing as well as the right to data portability.");
            SurveyHelper.AddInformTableChecklistRow(gdpr6Topic1.Table, "Right to Withdraw Consent - where the processing is based on point (a) of Article 6(1) or point (a) of Article 9(2), the existence of the right to withdraw consent at any time, without affecting the lawfulness of processing based on consent before its withdrawal.");
            SurveyHelper.AddInformTableChecklistRow(gdpr6Topic1.Table, "Right to Lodge Complaint - the right to lodge a complaint with a supervisory authority.");
            SurveyHelper.AddInformTableChecklistRow(gdpr6Topic1.Table, "Obligation and Consequences to Data Subject - whether the provision of personal data is a statutory or contractual requirement, or a requirement necessary to enter into a contract, as well as whether the data subject is obliged to provide the personal data and of the possible consequences of failure to provide such data.");
            SurveyHelper.AddInformTableChecklistRow(gdpr6Topic1.Table, "Existence of Automated Decision-Making - the existence of automated decision-making, including profiling, referred to in Article 22(1) and (4) and, at least in those cases, meaningful information about the logic involved, as well as the significance and the envisaged consequences of such processing for the data subject.");
            // Thirteenth and last row, which Rows[12] below refers to.
            SurveyHelper.AddInformTableChecklistRow(gdpr6Topic1.Table, "Indirectly Obtained Personal Data Notice - notice that personal data obtained not directly from the obtained from the data subject also confirms to the above provisions.");

            // Localizes each row's text cell by index: Rows[0] pairs with S19 and the first
            // statement, through Rows[12] with S31. Adding, removing or reordering a checklist row
            // above without matching changes here moves later translations onto the wrong row. A
            // missing row makes the List index out of range.
            gdpr6Topic1.Table.Rows[0].Cells[1].ValueLocalized = InformInternationalization.NationalizationString(category, "S19", "Identity and Contact Details - the identity and the contact details of the controller and, where applicable, of the controller's representative.");
            gdpr6Topic1.Table.Rows[1].Cells[1].ValueLocalized = InformInternationalization.NationalizationString(category, "S20", "DPO Contact Details - the contact details of the data protection officer, where applicable.");
            gdpr6Topic1.Table.Rows[2].Cells[1].ValueLocalized = InformInternationalization.NationalizationString(category, "S21", "Purpose for Processing Personal Data - the purposes of the processing for which the personal data are intended as well as the legal basis for the processing.");
            gdpr6Topic1.Table.Rows[3].Cells[1].ValueLocalized = InformInternationalization.NationalizationString(category, "S22", "Legitimate Interest - where the processing is based on point (f) of Article 6(1), the legitimate interests pursued by the controller or by a third party.");
            gdpr6Topic1.Table.Rows[4].Cells[1].ValueLocalized = InformInternationalization.NationalizationString(category, "S23", "Recipients of Personal Data - the recipients or categories of recipients of the personal data, if any.");
            gdpr6Topic1.Table.Rows[5].Cells[1].ValueLocalized = InformInternationalization.NationalizationString(category, "S24", "Intent to Transfer (if applicable) - where applicable, the fact that the controller intends to transfer personal data to a third country or international organisation and the existence or absence of an adequacy decision by the Commission, or in the case of transfers referred to in Article 46 or 47, or the second subparagraph of Article 49(1), reference to the appropriate or suitable safeguards and the means by which to obtain a copy of them or where they have been made available.");
            gdpr6Topic1.Table.Rows[6].Cells[1].ValueLocalized = InformInternationalization.NationalizationString(category, "S25", "Retention Period - the period for which the personal data will be stored, or if that is not possible, the criteria used to determine that period.");
            gdpr6Topic1.Table.Rows[7].Cells[1].ValueLocalized = InformInternationalization.NationalizationString(category, "S26", "Access and Erasure Rights - the existence of the right to request from the controller access to and rectification or erasure of personal data or restriction of processing concerning the data subject or to object to processing as well as the right to data portability.");
            gdpr6Topic1.Table.Rows[8].Cells[1].ValueLocalized = InformInternationalization.NationalizationString(category, "S27", "Right to Withdraw Consent - where the processing is based on point (a) of Article 6(1) or point (a) of Article 9(2), the existence of the right to withdraw consent at any time, without affecting the lawfulness of processing based on consent before its withdrawal.");
            gdpr6Topic1.Table.Rows[9].Cells[1].ValueLocalized = InformInternationalization.NationalizationString(category, "S28", "Right to Lodge Complaint - the right to lodge a complaint with a supervisory authority.");
            gdpr6Topic1.Table.Rows[10].Cells[1].ValueLocalized = InformInternationalization.NationalizationString(category, "S29", "Obligation and Consequences to Data Subject - whether the provision of personal data is a statutory or contractual requirement, or a requirement necessary to enter into a contract, as well as whether the data subject is obliged to provide the personal data and of the possible consequences of failure to provide such data.");
            gdpr6Topic1.Table.Rows[11].Cells[1].ValueLocalized = InformInternationalization.NationalizationString(category, "S30", "Existence of Automated Decision-Making - the existence of automated decision-making, including profiling, referred to in Article 22(1) and (4) and, at least in those cases, meaningful information about the logic involved, as well as the significance and the envisaged consequences of such processing for the data subject.");
            // Only the text cells receive ValueLocalized; the checkbox cells in column 0 are left
            // as the helper created them.
            gdpr6Topic1.Table.Rows[12].Cells[1].ValueLocalized = InformInternationalization.NationalizationString(category, "S31", "Indirectly Obtained Personal Data Notice - notice that personal data obtained not directly from the obtained from the data subject also confirms to the above provisions.");
            // Add topics to the categories
            categoryGdpr6.Topics.Add(gdpr6Topic1);

            // Add Category to Survey
            survey.Categories.Add(categoryGdpr6);
        }

        /// <summary>
        /// Appends ukgdpr7. A yes/no question asks whether the organisation is established outside
        /// the UK, and a free-form follow-up for the UK representative is chained under its Yes
        /// choice.
        /// </summary>
        private static void AddRepresentativesCategory(Model.Survey survey)
        {
            Category categoryGdpr7 = new Category()
            {
                Name = "REPRESENTATIVES OF CONTROLLERS OR PROCESSORS NOT ESTABLISHED IN THE UNITED KINGDOM",
                Id = "ukgdpr7",
                Enabled = true,
                NameLocalized = InformInternationalization.NationalizationString(category, "S10", "REPRESENTATIVES OF CONTROLLERS OR PROCESSORS NOT ESTABLISHED IN THE UNITED KINGDOM")
            };
            // Instructions is set to an empty string rather than left unset, and no localized
            // instructions are assigned for this category.
            categoryGdpr7.Instructions = "";

            Topic gdpr7Topic1 = SurveyHelper.AddYesNoTopic(categoryGdpr7, "Non-UK Organisation", "UK_GDPR_REP_1",
                "Is your organisation established outside of the United Kingdom?", new List<string>());
            // Keys S11 and S12 follow the category key S10; the follow-up continues with S13 and
            // S14.
            gdpr7Topic1.NameLocalized = InformInternationalization.NationalizationString(category, "S11", "Non-UK Organisation");
            gdpr7Topic1.InstructionsLocalized = InformInternationalization.NationalizationString(category, "S12", "Is your organisation established outside of the United Kingdom?");
            gdpr7Topic1.Choices[0].LabelLocalized = InformInternationalization.NationalizationString(category, "S7", "Yes");
            gdpr7Topic1.Choices[1].LabelLocalized = InformInternationalization.NationalizationString(category, "S8", "No");

            // Only the name and instructions of this follow-up are localized. Unlike the yes/no
            // topics, no Choices indexes are touched.
            Topic gdpr7Topic1a = SurveyHelper.AddFreeFormFollowupTopic(gdpr7Topic1.Choices[0], "Designated UK Representative", "UK_GDPR_REP_2",
                "Enter the name and contact information of the designated representative within the United Kingdom.", new List<string>());
            gdpr7Topic1a.NameLocalized = InformInternationalization.NationalizationString(category, "S13", "Designated UK Representative");
            gdpr7Topic1a.InstructionsLocalized = InformInternationalization.NationalizationString(category, "S14", "Enter the name and contact information of the designated representative within the United Kingdom.");
            // Add Category to Survey
            survey.Categories.Add(categoryGdpr7);
        }

        /// <summary>
        /// Appends ukgdpr8, an open table listing each processor and whether its contract binds it
        /// to UK GDPR. The topic is built directly, so its table and both columns are set up here
        /// and it is added to Topics by hand.
        /// </summary>
        private static void AddProcessorCategory(Model.Survey survey)
        {
            Category categoryGdpr8 = new Category()
            {
                Name = "PROCESSOR OR SUB-PROCESSOR",
                Id = "ukgdpr8",
                Enabled = true,
                NameLocalized = InformInternationalization.NationalizationString(category, "S3", "PROCESSOR OR SUB-PROCESSOR")
            };
            // Empty Instructions, as in the representatives category. The guidance text sits on
            // the table topic instead.
            categoryGdpr8.Instructions = "";

            Topic gdpr8Topic1 = new Topic()
            {
                Name = "Processor or Sub-Processor",
                Id = "UK_GDPR_PROCESSOR",
                Style = SurveyHelper.TopicStyle.Table
            };
            gdpr8Topic1.Instructions = "For all processors or sub-processors involved in the processing of personal data for natural persons from the United Kingdom, you should review the contracts with those organisations to ensure they agree to comply with the principles and standards for data protection of UK GDPR.";
            gdpr8Topic1.Table = new InformTable();
            // The localized topic name reuses key S3 and the category's title text. In localized
            // output the topic therefore shows the category heading, while its plain Name stays
            // Processor or Sub-Processor.
            gdpr8Topic1.NameLocalized = InformInternationalization.NationalizationString(category, "S3", "PROCESSOR OR SUB-PROCESSOR");
            gdpr8Topic1.InstructionsLocalized = InformInternationalization.NationalizationString(category, "S4", "For all processors or sub-processors involved in the processing of personal data for natural persons from the United Kingdom, you should review the contracts with those organisations to ensure they agree to comply with the principles and standards for data protection of UK GDPR.");

            // CanAddRows with no Rows assigned, so respondents start from an empty table and add
            // one row per processor.
            gdpr8Topic1.Table.Permissions = SurveyHelper.TablePermissions.CanAddRows;
            gdpr8Topic1.Table.Columns = new List<InformTableColumn>();
            gdpr8Topic1.Table.Columns.Add(new InformTableColumn()
            {
                Header = "Name and Contact Information of Processor",
                HeaderLocalized = InformInternationalization.NationalizationString(category, "S5", "Name and Contact Information of Processor"),
                ColumnStyle = SurveyHelper.ColumnStyle.Text,
                Defaultvalue = ""
            });
            // The three choices map in order to S7, S8 and S9. S7 and S8 are the same keys used
            // for the yes/no topic labels, so their translations are shared.
            gdpr8Topic1.Table.Columns.Add(new InformTableColumn()
            {
                Header = "Contractually agrees to abide by UK GDPR",
                HeaderLocalized = InformInternationalization.NationalizationString(category, "S6", "Contractually agrees to abide by UK GDPR"),
                ColumnStyle = SurveyHelper.ColumnStyle.MultipleChoice,
                Choices = new List<string>() { "Yes", "No", "Pending verification" },
                ChoicesLocalized = InformInternationalization.NationalizationList(category, new List<string>() { "S7", "S8", "S9" }, new List<string>() { "Yes", "No", "Pending verification" })
            });

            // Required because this topic did not come from a SurveyHelper factory.
            categoryGdpr8.Topics.Add(gdpr8Topic1);

            // Add Category to Survey
            survey.Categories.Add(categoryGdpr8);
        }


        /// <summary>
        /// Each call builds and returns a new survey; nothing is cached between calls.
        /// </summary>
        public static Model.Survey Generate()
        {
            Model.Survey survey = new Model.Survey();
            // Name comes from GdprConstants, while the localized name uses key S1 with the
            // category constant as its English text, so the two values can differ.
            survey.Name = GdprConstants.TITLE_UKCOMPLIANCEWORKSHEET;
            survey.NameLocalized = InformInternationalization.NationalizationString(category, "S1", category);
            // Only the English survey instructions are set; no localized instructions are assigned
            // at survey level.
            survey.Instructions = "Complete this questionnaire to collect information required to demonstrate UK GDPR compliance.";
            // FormType Mixed and Module UKGDPR are the only survey-level settings besides name and
            // instructions.
            survey.FormType = Model.Survey.InFormType.Mixed;
            survey.Module = Model.Survey.InFormModule.UKGDPR;

            // This call order fixes the order of survey.Categories, ukgdpr1 through ukgdpr8. The
            // post-processing below runs only after all eight categories are present.
            AddDataProtectionOfficerCategory(survey);
            AddPrinciplesCategory(survey);
            AddPersonalDataUseCategory(survey);
            AddChildConsentCategory(survey);
            AddSpecialCategoriesCategory(survey);
            AddPrivacyPolicyCategory(survey);
            AddRepresentativesCategory(survey);
            AddProcessorCategory(survey);

            // Must run after every builder so it reaches all topics. It must also run before the
            // next line: run afterwards, it would overwrite the exemption for the privacy
            // checklist.
            SurveyHelper.SetAllTopicsMandatory(survey, true);
            // The Id must match UK_GDPR_PRIVACY_REVIEW_TABLE exactly as assigned in
            // AddPrivacyPolicyCategory; a mismatch would leave the checklist marked mandatory.
            SurveyHelper.SetTopicOrFollowUpTopicIdMandatory(survey, "UK_GDPR_PRIVACY_REVIEW_TABLE", false);
            // Runs last, so every category, topic and chained follow-up exists when numbering
            // happens.
            survey.PopulateCategoryTopicSectionNumbersIfNotFilled();
            return survey;
        }
    }
}
