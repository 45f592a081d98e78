/*
 * Builds the GDPR compliance questionnaire as an in-memory Survey object. Generate creates the
 * survey, then calls eight private methods in turn; each builds one Category and its topics, sets
 * English text together with a localized copy looked up under the shared category constant, and
 * appends the category to survey.Categories. The order of those calls sets the order of the
 * categories, gdpr1 through gdpr8. Topics are built either with object initializers or with
 * SurveyHelper factories, and follow-up topics are attached to the first choice of a yes/no
 * question. After every category exists, Generate sets mandatory flags across the survey, exempts
 * the privacy policy checklist and fills section numbers, so those three steps must stay at the
 * end.
 */
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using System.Collections.Generic;
using System.Linq;

namespace NetworkAssessment.Survey.Builders.GDPR
{
    using Survey = NetworkAssessment.Survey.Model.Survey;

    /// <summary>
    /// Holds no state except one constant, and each call to Generate builds a fresh Survey. Inside
    /// this namespace block, Survey names the model type through the using alias; without it, the
    /// bare name would first resolve to the NetworkAssessment.Survey namespace.
    /// </summary>
    static public class ComplianceWorksheetBuilder
    {
        /// <summary>
        /// Passed as the first argument of every NationalizationString and NationalizationList call
        /// in this class, next to each key. Generate also uses it as the default text for the
        /// survey's localized name, so changing its value changes every one of those lookups as
        /// well as that default. Local Category objects are named category1, so inside these
        /// methods the name category always means this constant.
        /// </summary>
        private const string category = "GDPR Compliance Questionnaire";

        /// <summary>
        /// Appends category gdpr1 with two free-form topics, the officer's name and contact
        /// details. Both are built with object initializers rather than SurveyHelper factories, so
        /// each must be added to category1.Topics by hand before the category is appended to the
        /// survey.
        /// </summary>
        static private void AddDataProtectionOfficerCategory( Survey survey )
        {
            /*
             * Designation of the data protection officer:
             *  The organization shall designate a data protection officer 
             *      A group of organizations may appoint a single data protection officer 
             *  Required if:
             *      Processing is carried out by a public authority or body 
             *      
             *          The core activities of the controller or the processor consist of:
             *              1. Processing operations which by virtue of their nature, their scope and/or their purposes, 
             *                  require regular and systematic monitoring of data subjects on a large scale; OR  
             *              2. Processing on a large scale of special categories of data pursuant to Article 9 and personal data relating to criminal convictions and offences referred to in Article 10.
             *                 This provision covers operations which seek to obtain personal data referred to in paragraphs 1 and.
             *                 
             *        Any abnormal amount of data comes under large scale; carried on locally or in the immediate vicinity, or involving a whole country region or other wider area. 
             * 
             * Position of the data protection officer:
             * 1. May hold another position within the organization
             * 2. Shall not be dismissed or penalized for performing duties
             * 3. Is subject to confidentiality regarding performance of duties
             * 4. Shall not have a conflict of interest
             * 
             * Tasks of the data protection officer:
             * 1. Shall inform and advise the organization and the employees carrying out processing of their ongoing obligations
             * 2. Monitor compliance with the regulation
             * 3. Provide advice and monitoring
             * 4. Cooperate with the supervisory authority
             * 5. Act as the contact point for the supervisory authority
             */
            Category category1 = new Category
            {
                Name = "DATA PROTECTION OFFICER",
                Id = "gdpr1",
                Enabled = true,
                NameLocalized = InformInternationalization.NationalizationString(category, "S65", "DATA PROTECTION OFFICER")
            };
            // The English instructions are written out here and again as the default for key S66
            // on the next line, so a wording change must be made in both strings.
            category1.Instructions = "Except in certain cases, GDPR requires that each organisation designate a Data Protection Officer whose duties include informing and advising the organisation on their obligations pursuant to the Regulation and act as the point of contact for the supervisory authority.";
            category1.InstructionsLocalized = InformInternationalization.NationalizationString(category, "S66", "Except in certain cases, GDPR requires that each organisation designate a Data Protection Officer whose duties include informing and advising the organisation on their obligations pursuant to the Regulation and act as the point of contact for the supervisory authority.");

            // A free-form topic has no Choices list to index, unlike the yes/no topics in later
            // categories, so only its name and instructions need localizing.
            Topic topic1 = new Topic
            {
                Name = "DPO Name",
                Id = "GDPR_DATAOFF_NAME",
                Style = SurveyHelper.TopicStyle.FreeForm
            };
            topic1.Instructions = "Enter the name of the designated Data Protection Officer.";
            // Set explicitly here, although Generate later calls SetAllTopicsMandatory(survey,
            // true) once this category is in the survey.
            topic1.IsMandatory = true;
            topic1.NameLocalized = InformInternationalization.NationalizationString(category, "S67", "DPO Name");
            topic1.InstructionsLocalized = InformInternationalization.NationalizationString(category, "S68", "Enter the name of the designated Data Protection Officer.");

            Topic topic2 = new Topic
            {
                Name = "DPO Contact",
                Id = "GDPR_DATAOFF_CONTACT",
                Style = SurveyHelper.TopicStyle.FreeForm,
            };
            topic2.Instructions = "Enter the contact information for the designated Data Protection Officer.";
            topic2.IsMandatory = true;
            topic2.NameLocalized = InformInternationalization.NationalizationString(category, "S69", "DPO Contact");
            topic2.InstructionsLocalized = InformInternationalization.NationalizationString(category, "S70", "Enter the contact information for the designated Data Protection Officer.");

            // The order of these Add calls is the order of the topics in the list. The category
            // enters survey.Categories only after both topics are in it.
            category1.Topics.Add(topic1);
            category1.Topics.Add(topic2);
            survey.Categories.Add(category1);
        }

        /// <summary>
        /// Appends category gdpr2 with six yes/no topics, GDPR_PPL_1 through GDPR_PPL_6, one for
        /// each principle. Each topic comes from SurveyHelper.AddYesNoTopic, which receives
        /// category1. No Topics.Add call appears in this method, unlike in gdpr1. For every topic,
        /// the code localizes the name and instructions under their own pair of keys and relabels
        /// the two choices with the shared keys S7 and S8.
        /// </summary>
        static private void AddPrinciplesCategory( Survey survey )
        {
            /*
             * Principles relating to processing of personal data
             * 
             * 1. Lawfulness, fairness & transparency
             * 2. Purpose limitation
             * 3. Data minimization
             * 4. Accuracy
             * 5. Storage limitation
             * 6. Integrity & confidentiality
             * 
             * Accountability principle
             * - Demonstrating regulation compliance
             */
            Category category1 = new Category
            {
                Name = "PRINCIPLES RELATING TO PROCESSING OF PERSONAL DATA",
                Id = "gdpr2",
                Enabled = true,
                NameLocalized = InformInternationalization.NationalizationString(category, "S51", "PRINCIPLES RELATING TO PROCESSING OF PERSONAL DATA")
            };
            // The same English text is repeated as the default for key S52 on the next line, so
            // the two strings must be edited together.
            category1.Instructions = "GDPR lays out a particular set of principles to related to the processing of personal data. Use this questionnaire to indicate your understanding of these principles and that the personal data collected by your organisation adheres to these principals.";
            category1.InstructionsLocalized = InformInternationalization.NationalizationString(category, "S52", "GDPR lays out a particular set of principles to related to the processing of personal data. Use this questionnaire to indicate your understanding of these principles and that the personal data collected by your organisation adheres to these principals.");
            // The returned Topic is kept so that its localized fields can be set afterwards. Every
            // AddYesNoTopic call in this class passes an empty List<string> as its last argument.
            Topic topic1 = SurveyHelper.AddYesNoTopic(category1,
                "Lawfulness, Fairness, and Transparency",
                "GDPR_PPL_1",
                "Personal data is processed lawfully, fairly and in a transparent manner in relation to the data subject ",
                new List<string>());
            topic1.NameLocalized = InformInternationalization.NationalizationString(category, "S53", "Lawfulness, Fairness, and Transparency");
            topic1.InstructionsLocalized = InformInternationalization.NationalizationString(category, "S54", "Personal data is processed lawfully, fairly and in a transparent manner in relation to the data subject ");
            // Choices[0] gets the Yes key and Choices[1] the No key. This relies on AddYesNoTopic
            // returning a topic with at least two choices, Yes first; with fewer choices, this
            // indexing throws at run time.
            topic1.Choices[0].LabelLocalized = InformInternationalization.NationalizationString(category, "S7", "Yes");
            topic1.Choices[1].LabelLocalized = InformInternationalization.NationalizationString(category, "S8", "No");

            Topic topic2 = SurveyHelper.AddYesNoTopic(category1,
                "Purpose Limitation",
                "GDPR_PPL_2",
                "Personal data is collected for specified, explicit and legitimate purposes and not further processed in a manner that is incompatible with those purposes. (Further processing for archiving purposes in the public interest, scientific or historical research purposes or statistical purposes shall, in accordance with Article 89(1), not be considered to be incompatible with the initial purposes.)",
                new List<string>());
            topic2.NameLocalized = InformInternationalization.NationalizationString(category, "S55", "Purpose Limitation");
            topic2.InstructionsLocalized = InformInternationalization.NationalizationString(category, "S56", "Personal data is collected for specified, explicit and legitimate purposes and not further processed in a manner that is incompatible with those purposes. (Further processing for archiving purposes in the public interest, scientific or historical research purposes or statistical purposes shall, in accordance with Article 89(1), not be considered to be incompatible with the initial purposes.)");
            topic2.Choices[0].LabelLocalized = InformInternationalization.NationalizationString(category, "S7", "Yes");
            topic2.Choices[1].LabelLocalized = InformInternationalization.NationalizationString(category, "S8", "No");

            Topic topic3 = SurveyHelper.AddYesNoTopic(category1,
                "Data Minimisation",
                "GDPR_PPL_3",
                "Personal data is adequate, relevant, and limited to what is necessary in relation to the purposes for which they are processed",
                new List<string>());
            // The key pairs advance by two per topic: topic n uses S(51+2n) for its name and
            // S(52+2n) for its instructions. For example, topic 3 uses S57 and S58, and topic 6
            // uses S63 and S64.
            topic3.NameLocalized = InformInternationalization.NationalizationString(category, "S57", "Data Minimisation");
            topic3.InstructionsLocalized = InformInternationalization.NationalizationString(category, "S58", "Personal data is adequate, relevant, and limited to what is necessary in relation to the purposes for which they are processed");
            topic3.Choices[0].LabelLocalized = InformInternationalization.NationalizationString(category, "S7", "Yes");
            topic3.Choices[1].LabelLocalized = InformInternationalization.NationalizationString(category, "S8", "No");

            Topic topic4 = SurveyHelper.AddYesNoTopic(category1,
                "Accuracy",
                "GDPR_PPL_4",
                "Personal data is accurate and, where necessary, kept up to date. Every reasonable step is taken to ensure that personal data that is inaccurate, having regard to the purposes for which it is processed, is erased or rectified without delay.",
                new List<string>());
            topic4.NameLocalized = InformInternationalization.NationalizationString(category, "S59", "Accuracy");
            topic4.InstructionsLocalized = InformInternationalization.NationalizationString(category, "S60", "Personal data is accurate and, where necessary, kept up to date. Every reasonable step is taken to ensure that personal data that is inaccurate, having regard to the purposes for which it is processed, is erased or rectified without delay.");
            topic4.Choices[0].LabelLocalized = InformInternationalization.NationalizationString(category, "S7", "Yes");
            topic4.Choices[1].LabelLocalized = InformInternationalization.NationalizationString(category, "S8", "No");

            Topic topic5 = SurveyHelper.AddYesNoTopic(category1,
                "Storage Limitation",
                "GDPR_PPL_5",
                "Personal data is kept in a form which permits identification of data subjects for no longer than is necessary for the purposes for which the personal data are processed. (Personal data may be stored for longer periods insofar as the personal data will be processed solely for archiving purposes in the public interest, scientific or historical research purposes or statistical purposes in accordance with Article 89(1), subject to implementation of the appropriate technical and organisational measures required by this Regulation in order to safeguard the rights and freedoms of the data subject.)",
                new List<string>());
            topic5.NameLocalized = InformInternationalization.NationalizationString(category, "S61", "Storage Limitation");
            topic5.InstructionsLocalized = InformInternationalization.NationalizationString(category, "S62", "Personal data is kept in a form which permits identification of data subjects for no longer than is necessary for the purposes for which the personal data are processed. (Personal data may be stored for longer periods insofar as the personal data will be processed solely for archiving purposes in the public interest, scientific or historical research purposes or statistical purposes in accordance with Article 89(1), subject to implementation of the appropriate technical and organisational measures required by this Regulation in order to safeguard the rights and freedoms of the data subject.)");
            topic5.Choices[0].LabelLocalized = InformInternationalization.NationalizationString(category, "S7", "Yes");
            topic5.Choices[1].LabelLocalized = InformInternationalization.NationalizationString(category, "S8", "No");

            Topic topic6 = SurveyHelper.AddYesNoTopic(category1,
                "Integrity and Confidentiality",
                "GDPR_PPL_6",
                "Personal data is processed in a manner that ensures appropriate security of the personal data, including protection against unauthorised or unlawful processing and against accidental loss, destruction or damage, using appropriate technical or organisational measures",
                new List<string>());
            topic6.NameLocalized = InformInternationalization.NationalizationString(category, "S63", "Integrity and Confidentiality");
            topic6.InstructionsLocalized = InformInternationalization.NationalizationString(category, "S64", "Personal data is processed in a manner that ensures appropriate security of the personal data, including protection against unauthorised or unlawful processing and against accidental loss, destruction or damage, using appropriate technical or organisational measures");
            topic6.Choices[0].LabelLocalized = InformInternationalization.NationalizationString(category, "S7", "Yes");
            topic6.Choices[1].LabelLocalized = InformInternationalization.NationalizationString(category, "S8", "No");

            // Only the category is appended here. category1 reaches the six topics only as the
            // first argument of each AddYesNoTopic call.
            survey.Categories.Add(category1);

        }

        /// <summary>
        /// Appends category gdpr3, which holds a single table topic, GDPR_PERSONAL_USE. The table
        /// gets five columns and no rows, and its permission is CanAddRows. The text columns
        /// default to an empty string. The two yes/no columns each carry an English choice list and
        /// a localized list built from keys S49 and S50.
        /// </summary>
        static private void AddPersonalDataUseCategory( Survey survey )
        {
            /*
             * PERSONAL DATA USE
             */
            Category category1 = new Category
            {
                Name = "PERSONAL DATA USE",
                Id = "gdpr3",
                Enabled = true,
                NameLocalized = InformInternationalization.NationalizationString(category, "S42", "PERSONAL DATA USE")
            };

            /*
             * Personal data use table
             */
            Topic topic1 = new Topic
            {
                Name = "Personal Data Use",
                Id = "GDPR_PERSONAL_USE",
                Style = SurveyHelper.TopicStyle.Table
            };
            topic1.Instructions = @"Please state the reason for use of Personal Data from European Union persons. In each case of use, please indicate the purpose of the collection of data and if the data is the minimum necessary to achieve the processing goals.";
            topic1.NameLocalized = InformInternationalization.NationalizationString(category, "S71", "Personal Data Use");
            topic1.InstructionsLocalized = InformInternationalization.NationalizationString(category, "S43", "Please state the reason for use of Personal Data from European Union persons. In each case of use, please indicate the purpose of the collection of data and if the data is the minimum necessary to achieve the processing goals.");
            // The table must be assigned before its Permissions and Columns are set, and Columns
            // must be a new list before the Add calls below use it. Keep this order when adding
            // columns.
            topic1.Table = new InformTable();
            topic1.Table.Permissions = SurveyHelper.TablePermissions.CanAddRows;
            topic1.Table.Columns = new List<InformTableColumn>();

            topic1.Table.Columns.Add(new InformTableColumn
            {
                Header = "Description of Personal Data",
                HeaderLocalized = InformInternationalization.NationalizationString(category, "S44", "Description of Personal Data"),
                ColumnStyle = SurveyHelper.ColumnStyle.Text,
                Defaultvalue = "",
            });
            // IsRequired is set to false explicitly on the purpose and How? columns. The
            // description column leaves it at the InformTableColumn default.
            topic1.Table.Columns.Add(new InformTableColumn
            {
                Header = "Processing Purpose",
                HeaderLocalized = InformInternationalization.NationalizationString(category, "S45", "Processing Purpose"),
                ColumnStyle = SurveyHelper.ColumnStyle.Text,
                Defaultvalue = "",
                IsRequired = false
            });

            // Choices and ChoicesLocalized are parallel lists. NationalizationList pairs each key
            // with the default at the same position, so S49 goes with Yes and S50 with No. Adding
            // an option means adding an entry at the same position in Choices, in the key list and
            // in the default list.
            topic1.Table.Columns.Add( new InformTableColumn
            {
                Header = "Minimum Necessary?",
                HeaderLocalized = InformInternationalization.NationalizationString(category, "S46", "Minimum Necessary?"),
                ColumnStyle = SurveyHelper.ColumnStyle.MultipleChoice,
                Choices = new List<string> { "Yes", "No" },
                ChoicesLocalized = InformInternationalization.NationalizationList( category, new List<string> { "S49", "S50" }, new List<string> { "Yes", "No" } )
            } );

            // Uses the same S49/S50 pair as the column above, not the S7/S8 keys that the yes/no
            // topics and the processor table use for their Yes/No labels.
            topic1.Table.Columns.Add( new InformTableColumn
            {
                Header = "Is consent provided?",
                HeaderLocalized = InformInternationalization.NationalizationString(category, "S47", "Is consent provided?"),
                ColumnStyle = SurveyHelper.ColumnStyle.MultipleChoice,
                Choices = new List<string> { "Yes", "No" },
                ChoicesLocalized = InformInternationalization.NationalizationList(category, new List<string> { "S49", "S50" }, new List<string> { "Yes", "No" } )
            } );

            topic1.Table.Columns.Add(new InformTableColumn
            {
                Header = "How?",
                HeaderLocalized = InformInternationalization.NationalizationString(category, "S48", "How?"),
                ColumnStyle = SurveyHelper.ColumnStyle.Text,
                Defaultvalue = "",
                IsRequired = false
            });

            // The table topic is added by hand because it was built with an initializer rather
            // than a SurveyHelper factory.
            category1.Topics.Add(topic1);
            survey.Categories.Add(category1);

        }

        /// <summary>
        /// Appends category gdpr4: a yes/no topic on collecting data from children under 16, and a
        /// yes/no follow-up on parental consent. The follow-up is built from topic1.Choices[0], not
        /// from category1, so it is tied to that choice rather than passed to the category.
        /// </summary>
        static private void AddChildConsentCategory( Survey survey )
        {
            /*
             * 1. Conditions for a child's consent shall apply where:
             *  1. Offers of information society services directly to a child 
             *  2. Consent is based on article 6, paragrah 1, subparagraph a
             *      (Lawfulness of processing)
             * 
             * 2. Verify consent was given by holder of parental responsibility over the child.
             * 
             * 3. Reasonable efforts to verify that consent
             *      is given or authorized by holder of parental responsibility 
             *      
             * 4. First paragraph not applicable where processing is necessary in relation to a contract with a prevention or counselling services offered directly to a child.
             *      Referred to in Article 8, paragrah 3
             */
            Category category1 = new Category
            {
                Name = "CHILD CONSENT",
                Id = "gdpr4",
                Enabled = true,
                NameLocalized = InformInternationalization.NationalizationString(category, "S37", "CHILD CONSENT")
            };

            /*
             * Do you collect data from minors?
             */
            Topic topic1 = SurveyHelper.AddYesNoTopic(category1, "Collection from minors",
                "GDPR_CHILD_CONSENT",
                "Does your organisation collect data from children under the age of 16?",
                new List<string> { });
            topic1.NameLocalized = InformInternationalization.NationalizationString(category, "S38", "Collection from minors");
            topic1.InstructionsLocalized = InformInternationalization.NationalizationString(category, "S39", "Does your organisation collect data from children under the age of 16?");
            // Reuses the S7/S8 keys from gdpr2. topic1.Choices[0] is also the choice that the
            // follow-up below is built from, so topic1 must exist before topic2.
            topic1.Choices[0].LabelLocalized = InformInternationalization.NationalizationString(category, "S7", "Yes");
            topic1.Choices[1].LabelLocalized = InformInternationalization.NationalizationString(category, "S8", "No");

            /*
             * Follow-up: Do you get consent from a parent?
             */
            Topic topic2 = SurveyHelper.AddYesNoFollowupTopic(topic1.Choices[0],
                "Parental Consent",
                "GDPR_PARENT_CONSENT",
                "Do you acquire consent through the holder of parental responsibility?",
                new List<string> { });

            // topic2 hangs from the choice localized as Yes. It receives its own localized name
            // and instructions under S40 and S41, and its own two choices are relabelled below
            // with the same S7/S8 keys as its parent.
            topic2.NameLocalized = InformInternationalization.NationalizationString(category, "S40", "Parental Consent");
            topic2.InstructionsLocalized = InformInternationalization.NationalizationString(category, "S41", "Do you acquire consent through the holder of parental responsibility?");
            topic2.Choices[0].LabelLocalized = InformInternationalization.NationalizationString(category, "S7", "Yes");
            topic2.Choices[1].LabelLocalized = InformInternationalization.NationalizationString(category, "S8", "No"); 	

            survey.Categories.Add(category1);

        }

        /// <summary>
        /// Appends category gdpr5, built the same way as gdpr4. A yes/no topic asks whether special
        /// categories of personal data are collected, and a yes/no follow-up on explicit consent is
        /// built from its first choice. Keys S33 to S36 localize the two topics, and S7 and S8
        /// label their choices.
        /// </summary>
        static private void AddSpecialCategoriesCategory( Survey survey )
        {
            /*
             * Special categories and consent
             */
            Category category1 = new Category
            {
                Name = "SPECIAL CATEGORIES OF PERSONAL DATA",
                Id = "gdpr5",
                Enabled = true,
                NameLocalized = InformInternationalization.NationalizationString(category, "S32", "SPECIAL CATEGORIES OF PERSONAL DATA")
            };

            /*
             * Processing special categories (as in the GDPR doc):
             * 
             * Racial or ethnic origin
             * Political opinions
             * Religious or philosophical believes
             * Trade union membership
             * Genetic (data)
             * Biometric data for the purpose of uniquely identifying a natural person
             * Data concerning health
             * Data concerning a natural persons' sex life or sexual orientation.
             */
            Topic topic1 = SurveyHelper.AddYesNoTopic(category1, "Special Personal Data",
                "GDPR_SPECIAL_PPL",
                @"Does your organisation collect data that would reveal the " +
                @"racial or ethnic origin, political opinions, religious or " +
                @"philosophical beliefs, trade union membership, genetic data, " +
                @"biometric data for the purpose of uniquely identifying a natural person, " +
                @"data concerning health, or data concerning a natural person's sex life or " +
                @"sexual orientation? ",
                new List<string>() { } );
            topic1.NameLocalized = InformInternationalization.NationalizationString(category, "S33", "Special Personal Data");
            // The English instructions above are built from several concatenated verbatim
            // literals. The localized default under key S34 is written as a single literal, so
            // both must be edited when the question changes.
            topic1.InstructionsLocalized = InformInternationalization.NationalizationString(category, "S34", "Does your organisation collect data that would reveal the racial or ethnic origin, political opinions, religious or philosophical beliefs, trade union membership, genetic data, biometric data for the purpose of uniquely identifying a natural person, data concerning health, or data concerning a natural person's sex life or sexual orientation?");
            topic1.Choices[0].LabelLocalized = InformInternationalization.NationalizationString(category, "S7", "Yes");
            topic1.Choices[1].LabelLocalized = InformInternationalization.NationalizationString(category, "S8", "No"); 	

            /*
             * Follow-up consent question
             */
            Topic topic2 = SurveyHelper.AddYesNoFollowupTopic(topic1.Choices[0],
                "Explicit Consent",
                "GDPR_SPECIAL_PPL_CONSENT",
                @"Do you acquire explicit consent for such processing",
                new List<string>() { } );
            topic2.NameLocalized = InformInternationalization.NationalizationString(category, "S35", "Explicit Consent");
            topic2.InstructionsLocalized = InformInternationalization.NationalizationString(category, "S36", "Do you acquire explicit consent for such processing");
            // The follow-up's choices are indexed the same way as its parent's, so it too must
            // come back from AddYesNoFollowupTopic with at least two choices.
            topic2.Choices[0].LabelLocalized = InformInternationalization.NationalizationString(category, "S7", "Yes");
            topic2.Choices[1].LabelLocalized = InformInternationalization.NationalizationString(category, "S8", "No");


            survey.Categories.Add(category1);

        }

        /// <summary>
        /// Appends category gdpr6 with one checklist table topic, GDPR_PRIVACY_REVIEW_TABLE,
        /// listing thirteen items a privacy policy is checked against. AddInformTableChecklistRow
        /// adds the rows in a fixed order. A second pass then sets the localized text of Cells[1]
        /// in each row by index, so both passes must list the items in the same order. Generate
        /// later exempts this topic from the mandatory flag by its Id.
        /// </summary>
        static private void AddPrivacyPolicyCategory( Survey survey )
        {
            /*
             * setting out the provisions that need to be within the privacy policy.
             */
            Category category1 = new Category
            {
                Name = "PRIVACY POLICY REVIEW",
                Id = "gdpr6",
                Enabled = true,
                NameLocalized = InformInternationalization.NationalizationString(category, "S15", "PRIVACY POLICY REVIEW")
            };
            // Two concatenated literals form the English text. The default under key S16 holds the
            // whole sentence in one literal, so keep the two in step.
            category1.Instructions =
                "To comply with requirements of GDPR related to obtaining consent from the data subject, the following items should be clearly identified within the "
                + "information presented to the data subject at the time of consent. Please verify the following items are present in the policy.";
            category1.InstructionsLocalized = InformInternationalization.NationalizationString(category, "S16", "To comply with requirements of GDPR related to obtaining consent from the data subject, the following items should be clearly identified within the information presented to the data subject at the time of consent. Please verify the following items are present in the policy.");


            /*
             * input table of checkboxes with text values that have to be present in the privacy policy.
             */

            Topic topic1 = new Topic
            {
                Name = "Privacy Policy Review Checklist",
                Id = "GDPR_PRIVACY_REVIEW_TABLE",
                Style = SurveyHelper.TopicStyle.Table
            };
            topic1.Instructions = "The list below details elements that must be present within your organisation's privacy policy. First review the list of items below. Then check whether each item below is communicated within the policy. Check the box next to the item if it is expressed within the privacy policy.";
            topic1.NameLocalized = InformInternationalization.NationalizationString(category, "S17", "Privacy Policy Review Checklist");
            topic1.InstructionsLocalized = InformInternationalization.NationalizationString(category, "S18", "The list below details elements that must be present within your organisation's privacy policy. First review the list of items below. Then check whether each item below is communicated within the policy. Check the box next to the item if it is expressed within the privacy policy.");
            topic1.Table = new InformTable();
            // The permission is None, unlike the CanAddRows tables in gdpr3 and gdpr8. This
            // table's rows are created in this method by the thirteen AddInformTableChecklistRow
            // calls below.
            topic1.Table.Permissions = SurveyHelper.TablePermissions.None;
            topic1.Table.Columns = new List<InformTableColumn>();
            // The localized pass below writes to Cells[1], the position of the ReadOnly column
            // declared second. Swapping these two Add calls would put Cells[1] under the CheckBox
            // column instead.
            topic1.Table.Columns.Add(new InformTableColumn { ColumnStyle = SurveyHelper.ColumnStyle.CheckBox, Header = " " });
            topic1.Table.Columns.Add(new InformTableColumn { ColumnStyle = SurveyHelper.ColumnStyle.ReadOnly, Header = " " });
            // Rows must be an empty list before the first checklist call. The Rows[i] indexing
            // further down treats the i-th call as row i; for example, the sixth call, Intent to
            // Transfer, becomes Rows[5].
            topic1.Table.Rows = new List<InformTableRow>();
            // Each call passes only the English row text. Its localized counterpart is assigned
            // afterwards by row index.
            SurveyHelper.AddInformTableChecklistRow(
                topic1.Table,
                "Identity and Contact Details - the identity and the contact details of the controller and, where applicable, of the controller's representative." );
            SurveyHelper.AddInformTableChecklistRow(
                topic1.Table,
                "DPO Contact Details - the contact details of the data protection officer, where applicable." );
            SurveyHelper.AddInformTableChecklistRow(
                topic1.Table,
                "Purpose for Processing Personal Data - the purposes of the processing for which the personal data are intended as well as the legal basis for the processing." );
            SurveyHelper.AddInformTableChecklistRow(
                topic1.Table,
                "Legitimate Interest - where the processing is based on point (f) of Article 6(1), the legitimate interests pursued by the controller or by a third party." );
            SurveyHelper.AddInformTableChecklistRow(
                topic1.Table,
                "Recipients of Personal Data - the recipients or categories of recipients of the personal data, if any." );
            SurveyHelper.AddInformTableChecklistRow(
                topic1.Table,
                "Intent to Transfer (if applicable) - where applicable, the fact that the controller intends to transfer personal data to a third country or international organisation and the existence or absence of an adequacy decision by the Commission, or in the case of transfers referred to in Article 46 or 47, or the second subparagraph of Article 49(1), reference to the appropriate or suitable safeguards and the means by which to obtain a copy of them or where they have been made available.");
            SurveyHelper.AddInformTableChecklistRow(
                topic1.Table,
                "Retention Period - the period for which the personal data will be stored, or if that is not possible, the criteria used to determine that period." );
            SurveyHelper.AddInformTableChecklistRow(
                topic1.Table,
                "Access and Erasure Rights - the existence of the right to request from the controller access to and rectification or erasure of personal data or restriction of processing concerning the data subject or to object to processing as well as the right to data portability." );
            SurveyHelper.AddInformTableChecklistRow(
                topic1.Table,
                "Right to Withdraw Consent - where the processing is based on point (a) of Article 6(1) or point (a) of Article 9(2), the existence of the right to withdraw consent at any time, without affecting the lawfulness of processing based on consent before its withdrawal." );
            SurveyHelper.AddInformTableChecklistRow(
                topic1.Table,
                 "Right to Lodge Complaint - the right to lodge a complaint with a supervisory authority.");
            SurveyHelper.AddInformTableChecklistRow(
                topic1.Table,
                "Obligation and Consequences to Data Subject - whether the provision of personal data is a statutory or contractual requirement, or a requirement necessary to enter into a contract, as well as whether the data subject is obliged to provide the personal data and of the possible consequences of failure to provide such data." );
            SurveyHelper.AddInformTableChecklistRow(
                topic1.Table,
                "Existence of Automated Decision-Making - the existence of automated decision-making, including profiling, referred to in Article 22(1) and (4) and, at least in those cases, meaningful information about the logic involved, as well as the significance and the envisaged consequences of such processing for the data subject."  );
            SurveyHelper.AddInformTableChecklistRow(
                topic1.Table,
                "Indirectly Obtained Personal Data Notice - notice that personal data obtained not directly from the obtained from the data subject also confirms to the above provisions."  );

            // Set the localized values of all cells in the 2nd column to the text descriptions of the requirements
			topic1.Table.Rows[0].Cells[1].ValueLocalized = InformInternationalization.NationalizationString(category, "S19", "Identity and Contact Details - the identity and the contact details of the controller and, where applicable, of the controller's representative.");
            // Keys run in step with the row index: row i uses key S(19+i), so Rows[1] uses S20 and
            // Rows[12] uses S31. Inserting an item in the middle shifts every later index, so it
            // needs a new checklist call, a new assignment here and a matching key.
            topic1.Table.Rows[1].Cells[1].ValueLocalized = InformInternationalization.NationalizationString(category, "S20", "DPO Contact Details - the contact details of the data protection officer, where applicable.");
            topic1.Table.Rows[2].Cells[1].ValueLocalized = InformInternationalization.NationalizationString(category, "S21", "Purpose for Processing Personal Data - the purposes of the processing for which the personal data are intended as well as the legal basis for the processing.");
			topic1.Table.Rows[3].Cells[1].ValueLocalized = InformInternationalization.NationalizationString(category, "S22", "Legitimate Interest - where the processing is based on point (f) of Article 6(1), the legitimate interests pursued by the controller or by a third party.");
			topic1.Table.Rows[4].Cells[1].ValueLocalized = InformInternationalization.NationalizationString(category, "S23", "Recipients of Personal Data - the recipients or categories of recipients of the personal data, if any.");
            topic1.Table.Rows[5].Cells[1].ValueLocalized = InformInternationalization.NationalizationString(category, "S24", "Intent to Transfer (if applicable) - where applicable, the fact that the controller intends to transfer personal data to a third country or international organisation and the existence or absence of an adequacy decision by the Commission, or in the case of transfers referred to in Article 46 or 47, or the second subparagraph of Article 49(1), reference to the appropriate or suitable safeguards and the means by which to obtain a copy of them or where they have been made available.");
			topic1.Table.Rows[6].Cells[1].ValueLocalized = InformInternationalization.NationalizationString(category, "S25", "Retention Period - the period for which the personal data will be stored, or if that is not possible, the criteria used to determine that period.");
			topic1.Table.Rows[7].Cells[1].ValueLocalized = InformInternationalization.NationalizationString(category, "S26", "Access and Erasure Rights - the existence of the right to request from the controller access to and rectification or erasure of personal data or restriction of processing concerning the data subject or to object to processing as well as the right to data portability.");
			topic1.Table.Rows[8].Cells[1].ValueLocalized = InformInternationalization.NationalizationString(category, "S27", "Right to Withdraw Consent - where the processing is based on point (a) of Article 6(1) or point (a) of Article 9(2), the existence of the right to withdraw consent at any time, without affecting the lawfulness of processing based on consent before its withdrawal.");
			topic1.Table.Rows[9].Cells[1].ValueLocalized = InformInternationalization.NationalizationString(category, "S28", "Right to Lodge Complaint - the right to lodge a complaint with a supervisory authority.");
			topic1.Table.Rows[10].Cells[1].ValueLocalized = InformInternationalization.NationalizationString(category, "S29", "Obligation and Consequences to Data Subject - whether the provision of personal data is a statutory or contractual requirement, or a requirement necessary to enter into a contract, as well as whether the data subject is obliged to provide the personal data and of the possible consequences of failure to provide such data.");
			topic1.Table.Rows[11].Cells[1].ValueLocalized = InformInternationalization.NationalizationString(category, "S30", "Existence of Automated Decision-Making - the existence of automated decision-making, including profiling, referred to in Article 22(1) and (4) and, at least in those cases, meaningful information about the logic involved, as well as the significance and the envisaged consequences of such processing for the data subject.");
			// Rows[12] is the last of the thirteen rows added above. An index beyond the rows
			// actually added would throw at run time.
			topic1.Table.Rows[12].Cells[1].ValueLocalized = InformInternationalization.NationalizationString(category, "S31", "Indirectly Obtained Personal Data Notice - notice that personal data obtained not directly from the obtained from the data subject also confirms to the above provisions.");

			// The topic joins the category only after all rows and their localized text are in
			// place.
			category1.Topics.Add( topic1 );
            survey.Categories.Add( category1 );

        }

        /// <summary>
        /// Appends category gdpr7: a yes/no topic asking whether the organisation is established
        /// outside the European Union, and a free-form follow-up for the designated EU
        /// representative built from its first choice. The category's Instructions is an empty
        /// string, and no localized instructions are assigned for it.
        /// </summary>
        static private void AddRepresentativesCategory( Survey survey )
        {

            /*
             * data controller or processor questions
             */

            Category category1 = new Category
            {
                Name = "REPRESENTATIVES OF CONTROLLERS OR PROCESSORS NOT ESTABLISHED IN THE UNION",
                Id = "gdpr7",
                Enabled = true,
                NameLocalized = InformInternationalization.NationalizationString(category, "S10", "REPRESENTATIVES OF CONTROLLERS OR PROCESSORS NOT ESTABLISHED IN THE UNION")
            };
            category1.Instructions = "";


            /*
             * established within the union?
             */
            Topic topic1 = SurveyHelper.AddYesNoTopic(category1, "Non-EU Organisation",
                "GDPR_REP_1",
                "Is your organisation established outside of the European Union?",
                new List<string>());
            topic1.NameLocalized = InformInternationalization.NationalizationString(category, "S11", "Non-EU Organisation");
            topic1.InstructionsLocalized = InformInternationalization.NationalizationString(category, "S12", "Is your organisation established outside of the European Union?");
            topic1.Choices[0].LabelLocalized = InformInternationalization.NationalizationString(category, "S7", "Yes");
            // Choices[0], labelled Yes here, is the choice that topic2 is built from below.
            topic1.Choices[1].LabelLocalized = InformInternationalization.NationalizationString(category, "S8", "No"); 

            /*
             * Contact info for representative
             */

            Topic topic2 = SurveyHelper.AddFreeFormFollowupTopic(topic1.Choices[0],
                "Designated EU Representative",
                "GDPR_REP_2",
                "Enter the name and contact information of the designated representative within the European Union.",
                new List<string>() { });
            // topic2 comes from AddFreeFormFollowupTopic. Unlike the yes/no follow-ups in gdpr4
            // and gdpr5, it has no choices to relabel, so only its name (S13) and instructions
            // (S14) are localized.
            topic2.NameLocalized = InformInternationalization.NationalizationString(category, "S13", "Designated EU Representative");
            topic2.InstructionsLocalized = InformInternationalization.NationalizationString(category, "S14", "Enter the name and contact information of the designated representative within the European Union.");

            survey.Categories.Add( category1 );

        }

        /// <summary>
        /// Appends category gdpr8 with one table topic, GDPR_PROCESSOR. Each row records a
        /// processor or sub-processor and whether it contractually agrees to abide by GDPR. As in
        /// gdpr3, the table gets columns but no rows and the permission CanAddRows. Its choice
        /// column has three options instead of two.
        /// </summary>
        static private void AddProcessorCategory( Survey survey )
        {
            Category category1 = new Category
            {
                Name = "PROCESSOR OR SUB-PROCESSOR",
                Id = "gdpr8",
                Enabled = true,
                NameLocalized = InformInternationalization.NationalizationString(category, "S3", "PROCESSOR OR SUB-PROCESSOR")
            };
            category1.Instructions = "";

            /*
             * processor or sub-processor involved? get info about them
             */
            Topic topic1 = new Topic
            {
                Name = "Processor or Sub-Processor",
                Id = "GDPR_PROCESSOR",
                Style = SurveyHelper.TopicStyle.Table
            };
            // Four concatenated verbatim literals form the English text. The localized default
            // under key S4 holds it as one literal.
            topic1.Instructions = @"For all processors or sub-processors involved in the " +
                @"processing of personal data for natural persons from the European Union, " + 
                @"you should review the contracts with those organisations to ensure they agree " +
                @"to comply with the principles and standards for data protection of GDPR.";
            topic1.Table = new InformTable();
            // The localized topic name reuses key S3 and its default text, the same entry as the
            // category name.
            topic1.NameLocalized = InformInternationalization.NationalizationString(category, "S3", "PROCESSOR OR SUB-PROCESSOR");
            topic1.InstructionsLocalized = InformInternationalization.NationalizationString(category, "S4", "For all processors or sub-processors involved in the processing of personal data for natural persons from the European Union, you should review the contracts with those organisations to ensure they agree to comply with the principles and standards for data protection of GDPR.");
            // Only columns are created for this table; Rows is never assigned in this method.
            topic1.Table.Permissions = SurveyHelper.TablePermissions.CanAddRows;
            topic1.Table.Columns = new List<InformTableColumn>();

            topic1.Table.Columns.Add(
                new InformTableColumn
                {
                    Header = "Name and Contact Information of Processor",
                    HeaderLocalized = InformInternationalization.NationalizationString(category, "S5", "Name and Contact Information of Processor"),
                    ColumnStyle = SurveyHelper.ColumnStyle.Text,
                    Defaultvalue = ""
                }
            );

            // Again three parallel lists: choice i pairs with key S(7+i), so Yes uses S7, No uses
            // S8 and Pending verification uses S9. These are the same Yes/No keys the yes/no
            // topics use, not the S49/S50 pair used in gdpr3.
            topic1.Table.Columns.Add(
                new InformTableColumn
                {
                    Header = "Contractually agrees to abide by GDPR",
                    HeaderLocalized = InformInternationalization.NationalizationString(category, "S6", "Contractually agrees to abide by GDPR"),
                    ColumnStyle = SurveyHelper.ColumnStyle.MultipleChoice,
                    Choices = new List<string> { "Yes", "No", "Pending verification" },
                    ChoicesLocalized = InformInternationalization.NationalizationList(category, new List<string> { "S7", "S8", "S9" }, new List<string> { "Yes", "No", "Pending verification" } )
                }
            );

            // The table topic is added by hand, then the category is appended as the last of the
            // eight.
            category1.Topics.Add(topic1);
            survey.Categories.Add(category1);

        }

        /// <summary>
        /// The public entry point; it returns a new Survey holding all eight GDPR categories. The
        /// order of the Add calls below is the order of survey.Categories. The last three calls
        /// work over the finished survey, so any new category must be added before them.
        /// </summary>
        static public Survey Generate()
        {
            Survey survey = new Survey();
            // Name comes from GdprConstants. The localized name below uses key S1, with the
            // category constant rather than this title as its default text.
            survey.Name = GdprConstants.TITLE_COMPLIANCEWORKSHEET;
            survey.NameLocalized = InformInternationalization.NationalizationString(category, "S1", category);
            // Only English instructions are set at survey level; no InstructionsLocalized is
            // assigned here.
            survey.Instructions = "Complete this questionnaire to collect information required to demonstrate GDPR compliance.";
            // The topics built below span free-form, yes/no, follow-up and table styles.
            survey.FormType = Survey.InFormType.Mixed;
            survey.Module = Survey.InFormModule.GDPR;

            // Each call appends after the previous one, so the categories appear in this order,
            // with gdpr1 first and gdpr8 (AddProcessorCategory) last.
            AddDataProtectionOfficerCategory(survey);

            AddPrinciplesCategory(survey);

            AddPersonalDataUseCategory(survey);

            AddChildConsentCategory(survey);

            AddSpecialCategoriesCategory(survey);

            AddPrivacyPolicyCategory(survey);

            AddRepresentativesCategory(survey);

            AddProcessorCategory(survey);

			// Runs after all eight categories are built, so every topic created above is already
			// in the survey when it is called.
			SurveyHelper.SetAllTopicsMandatory( survey, true );
			// Exempts the privacy policy checklist by its Id, GDPR_PRIVACY_REVIEW_TABLE. It comes
			// after the call above, so its false is applied after that call's true. If the topic
			// Id in AddPrivacyPolicyCategory changes, this string must change with it.
			SurveyHelper.SetTopicOrFollowUpTopicIdMandatory( survey, "GDPR_PRIVACY_REVIEW_TABLE", false );
			// No category or topic in this class sets a section number. Numbering is left to this
			// call, made last so that every category and topic already exists.
			survey.PopulateCategoryTopicSectionNumbersIfNotFilled();

			return survey;
        }

    }

}
