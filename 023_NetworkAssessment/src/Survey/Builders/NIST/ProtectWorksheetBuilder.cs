/*
 * Builds the NIST CSF "Protect" questionnaire as an in-memory Survey object. Generate creates the
 * survey shell, then calls one Add method per Protect category in a fixed order; each method
 * creates a Category, appends it to the survey and fills it with topics from the private factory
 * methods. Every user-facing string is passed to InformInternationalization along with this
 * builder's category key, a string id and the English default. Some Yes/No questions get a
 * free-text follow-up topic attached to their "Yes" choice, not to the category's topic list.
 * Section numbering is requested only after all categories are in place.
 */
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NetworkAssessment.Survey.Builders.NIST
{
    /// <summary>
    /// Stateless builder: everything is static, and each Generate call returns a new survey, so
    /// nothing carries over between calls.
    /// </summary>
    public class ProtectWorksheetBuilder
    {
        /// <summary>
        /// Serves as the survey name, as the first argument of every localization lookup in this
        /// class, and as the default text for the survey's own localized name.
        /// </summary>
        const String category = "NIST CSF Protect Worksheet";

        /// <summary>
        /// The AssessmentData argument is passed to every category method. Survey content depends
        /// only on the literals in this class.
        /// </summary>
        public static Survey.Model.Survey Generate(AssessmentData ad)
        {
            Survey.Model.Survey survey = new Survey.Model.Survey();
            survey.Name = category;
            // The localized name is looked up with id "S1" under the same key that is also the
            // default text.
            survey.NameLocalized = InformInternationalization.NationalizationString(category, "S1", category);
            survey.Instructions = "";
            survey.FormType = Survey.Model.Survey.InFormType.Mixed;
            survey.Module = Survey.Model.Survey.InFormModule.NIST;

            // The call order sets the order of categories in survey.Categories: PR.AC, PR.AT,
            // PR.DS, PR.IP, PR.MA, PR.PT.
            AddPRACCategory(survey, ad);
            AddPRATCategory(survey, ad);
            AddPRDSCategory(survey, ad);
            AddPRIPCategory(survey, ad);
            AddPRMACategory(survey, ad);
            AddPRPTCategory(survey, ad);

            // Runs only after all six categories and their topics have been added, so it works on
            // the complete survey.
            survey.PopulateCategoryTopicSectionNumbersIfNotFilled();

            return survey;
        }

        /// <summary>
        /// Builds PR.AC. It mixes plain Yes/No topics, a Yes/No/N/A topic, a table topic and three
        /// questions whose "Yes" answer opens a free-text follow-up.
        /// </summary>
        private static void AddPRACCategory(Survey.Model.Survey survey, AssessmentData ad)
        {
            // The category Id matches the code in parentheses at the end of Name. It is created
            // enabled.
            Category category = new Category() { Name = "Identity Management, Authentication and Access Control (PR.AC)", Id = "PR.AC", Enabled = true,
                NameLocalized = InformInternationalization.NationalizationString(ProtectWorksheetBuilder.category, "S2", "Identity Management, Authentication and Access Control (PR.AC)") };
            survey.Categories.Add(category);
            category.Topics.Add(CreateYesNoTopic("PR001", "S3", "Identity and Credential Management", "S4",
                "Does the organization have a documented process to issue, manage, verify, revoke and audit identities and credentials? Attach the relevant policies and procedures or other documentation."));
            category.Topics.Add(CreateYesNoTopic("PR002", "S5", "Physical Access", "S6",
                "Is physical access to assets managed and protected? Attach photo evidence of locks, cameras and security measures. If not, please note any deficiencies in the notes."));
            // Gets three choices in this order: Yes, No, then the N/A choice. The N/A choice's
            // label is the full default sentence, not a short code.
            var prac003 = CreateYesNoNATopic("PR003", "S7", "Remote Access", "S8", "Is remote access managed?", "S9", "N/A – Remote access is not allowed");
            category.Topics.Add(prac003);
            var prac003FollowUp = CreateTextTopic("PR003.A", "S10", "Remote Access", "S11", "Briefly describe how remote access is managed (VPN, Remote Desktop).");
            // Single() requires exactly one choice labelled "Yes". CreateYesNoTopic adds one, and
            // the N/A label differs, so this succeeds. If a label changed or were duplicated, it
            // would throw while the survey is being built. The follow-up is reachable only through
            // that choice, not through category.Topics.
            prac003.Choices.Where(c => c.Label == "Yes").Single().FollowUpTopics = new List<Topic>() { prac003FollowUp };
            var prac005 = CreateYesNoTopic("PR005", "S12", "Network Segregation and Segmentation", "S13", "Is network segregation or network segmentation employed as a means to protect network integrity?");
            category.Topics.Add(prac005);
            var prac005FollowUp = CreateTextTopic("PR005.A", "S14", "Network Segregation and Segmentation", "S15", "Briefly describe the technique used in your organization to protect network integrity (network segregation, network segmentation, VLAN, firewall, ACL).");
            prac005.Choices.Where(c => c.Label == "Yes").Single().FollowUpTopics = new List<Topic>() { prac005FollowUp };
            // The table has two required columns, each 255 wide: a free-text application name and
            // a Yes/No choice. CanAddRows with an empty Rows list means the respondent adds each
            // row. The choice column reuses "S20"/"S21", the same ids that CreateYesNoTopic uses
            // for its Yes/No choices.
            category.Topics.Add(CreateTableTopic("PR006", "S16", "Application and System Access", "S17", "List any applications (on-premise or SaaS) and note if authentication is required.",
                new InformTable() { Columns = new List<InformTableColumn>() {
                            new InformTableColumn() { Header = "Application", HeaderLocalized = InformInternationalization.NationalizationString(ProtectWorksheetBuilder.category, "S18", "Application"), IsRequired = true, ColumnStyle = SurveyHelper.ColumnStyle.Text, Defaultvalue = "", IsKey = false, Width = 255 },
                            new InformTableColumn() { Header = "Is Authentication Required", HeaderLocalized = InformInternationalization.NationalizationString(ProtectWorksheetBuilder.category, "S19", "Is Authentication Required"), IsRequired = true, ColumnStyle = SurveyHelper.ColumnStyle.MultipleChoice, Defaultvalue = "", IsKey = false, Width = 255, Choices = new List<String>() { "Yes", "No" },
                                ChoicesLocalized=InformInternationalization.NationalizationList(ProtectWorksheetBuilder.category, new List<string> { "S20", "S21"}, new List<string> { "Yes", "No" })
                            }
                        },
                    Permissions = SurveyHelper.TablePermissions.CanAddRows,
                    Rows = new List<InformTableRow>()
                }));
            // The polarity is inverted here: "Yes" means deficiencies were found. The follow-up on
            // "Yes" therefore asks for a description of those deficiencies.
            var prac007 = CreateYesNoTopic("PR007", "S22", "Asset Authentication", "S23", "In reviewing the authentication methods used for users, devices, and other assets, were any deficiencies found where the method of authentication (e.g., single-factor, multi-factor) not commensurate with the risk of the transaction (e.g., individuals' security and privacy risks and other organizational risks)?");
            category.Topics.Add(prac007);
            // The follow-up reuses name id "S22" and the same title as its parent. Only its
            // instructions id, "S24", differs.
            var prac007FollowUp = CreateTextTopic("PR007.A", "S22", "Asset Authentication", "S24", "Describe the deficiencies found.");
            prac007.Choices.Where(c => c.Label == "Yes").Single().FollowUpTopics = new List<Topic>() { prac007FollowUp };
        }

        /// <summary>
        /// Builds PR.AT as five plain Yes/No topics with no follow-ups or tables. Each question
        /// asks for training logs or materials in the notes or as attachments.
        /// </summary>
        private static void AddPRATCategory(Survey.Model.Survey survey, AssessmentData ad)
        {
            Category category = new Category() { Name = "Awareness and Training (PR.AT)", Id = "PR.AT", Enabled = true,
                NameLocalized = InformInternationalization.NationalizationString(ProtectWorksheetBuilder.category, "S25", "Awareness and Training (PR.AT)") };
            survey.Categories.Add(category);
            category.Topics.Add(CreateYesNoTopic("PR008", "S26", "All Users", "S27",
                "Do all users receive cybersecurity awareness education and training as part of their on-boarding and on a routine basis? Please note or attach any logs or reference to training materials used."));
            category.Topics.Add(CreateYesNoTopic("PR009", "S28", "Privileged Users", "S29",
                "Do privileged users receive enhanced cybersecurity awareness education and training describing their roles and responsibilities? Please note or attach any logs or reference to training materials used."));
            category.Topics.Add(CreateYesNoTopic("PR010", "S30", "Third-party Stakeholders", "S31",
                "Do you communicate to third-party stakeholders their roles and responsibilities with regards to cybersecurity? Please note or attach any logs or reference to training materials used."));
            category.Topics.Add(CreateYesNoTopic("PR011", "S32", "Senior Executives", "S33",
                "Do senior executives receive enhanced cybersecurity awareness education and training describing their roles and responsibilities? Please note or attach any logs or reference to training materials used."));
            category.Topics.Add(CreateYesNoTopic("PR012", "S34", "Physical and Cybersecurity Personnel", "S35",
                "Do physical and cybersecurity personnel receive enhanced cybersecurity awareness education and training describing their roles and responsibilities? Please note or attach any logs or reference to training materials used."));
        }

        /// <summary>
        /// Builds PR.DS. PR013, PR014, PR015, PR018 and PR020 follow the same pattern: add the
        /// Yes/No topic, create a free-text follow-up, and attach it to the "Yes" choice. PR016,
        /// PR017 and PR019 are plain Yes/No.
        /// </summary>
        private static void AddPRDSCategory(Survey.Model.Survey survey, AssessmentData ad)
        {
            Category category = new Category() { Name = "Data Security (PR.DS)", Id = "PR.DS", Enabled = true,
                NameLocalized = InformInternationalization.NationalizationString(ProtectWorksheetBuilder.category, "S36", "Data Security (PR.DS)") };
            survey.Categories.Add(category);
            var prds013 = CreateYesNoTopic("PR013", "S37", "Data-at-rest", "S38", "Does your organization protect data-at-rest?");
            category.Topics.Add(prds013);
            // Like the other follow-ups in this method, it shares its parent's name id and title
            // ("S37"). It differs only in its instructions id.
            var prds013FollowUp = CreateTextTopic("PR013.A", "S37", "Data-at-rest", "S39", "Describe the methodology used to protect data-at-rest.");
            // The topic is added to the category before its follow-up is attached. Both steps act
            // on the same object, so the order does not matter.
            prds013.Choices.Where(c => c.Label == "Yes").Single().FollowUpTopics = new List<Topic>() { prds013FollowUp };
            var prds014 = CreateYesNoTopic("PR014", "S40", "Data-in-transit", "S41", "Does your organization protect data-in-transit?");
            category.Topics.Add(prds014);
            var prds014FollowUp = CreateTextTopic("PR014.A", "S40", "Data-in-transit", "S42", "Describe the methodology used to protect data-in-transit.");
            prds014.Choices.Where(c => c.Label == "Yes").Single().FollowUpTopics = new List<Topic>() { prds014FollowUp };
            var prds015 = CreateYesNoTopic("PR015", "S43", "Asset Removal, Transfers, and Disposition", "S44", "Does your organization formally manage assets throughout removal, transfers, and disposition?");
            category.Topics.Add(prds015);
            var prds015FollowUp = CreateTextTopic("PR015.A", "S43", "Asset Removal, Transfers, and Disposition", "S45", "Describe the methodology used to formally manage assets throughout removal, transfers, and disposition. Attach supporting documentation and logs.");
            prds015.Choices.Where(c => c.Label == "Yes").Single().FollowUpTopics = new List<Topic>() { prds015FollowUp };
            category.Topics.Add(CreateYesNoTopic("PR016", "S46", "Data Capacity", "S47",
                "Does your organization employ a monitoring system to ensure adequate disk and storage is available to ensure data availability?"));
            category.Topics.Add(CreateYesNoTopic("PR017", "S48", "Protection Against Data Leaks", "S49",
                "Does your organization deploy firewalls between the internal network and all externally facing network connections?"));
            var prds018 = CreateYesNoTopic("PR018", "S50", "Software, Firmware, and Information Integrity", "S51",
                "Does your organization employ integrity checking mechanisms to verify software, firmware, and information integrity?");
            category.Topics.Add(prds018);
            var prds018FollowUp = CreateTextTopic("PR018.A", "S50", "Software, Firmware, and Information Integrity", "S52", "Describe the integrity checking mechanisms. Attach supporting documentation and logs.");
            prds018.Choices.Where(c => c.Label == "Yes").Single().FollowUpTopics = new List<Topic>() { prds018FollowUp };
            category.Topics.Add(CreateYesNoTopic("PR019", "S53", "Separation of Development/Testing from Production Environments", "S54",
                "Is the development and testing environment(s) separated from the production environment? If yes, please attach a network diagram depicting components of the development/testing environment and production environment."));
            var prds020 = CreateYesNoTopic("PR020", "S55", "Hardware Integrity", "S56",
                "Does your organization employ integrity checking mechanisms to verify hardware integrity?");
            category.Topics.Add(prds020);
            var prds020FollowUp = CreateTextTopic("PR020.A", "S55", "Hardware Integrity", "S57", "Describe the integrity checking mechanisms. Attach supporting documentation and logs.");
            prds020.Choices.Where(c => c.Label == "Yes").Single().FollowUpTopics = new List<Topic>() { prds020FollowUp };
        }

        /// <summary>
        /// Builds PR.IP as twelve plain Yes/No topics, PR021 through PR032, in the order they are
        /// added. None has a follow-up.
        /// </summary>
        private static void AddPRIPCategory(Survey.Model.Survey survey, AssessmentData ad)
        {
            Category category = new Category() { Name = "Information Protection Processes and Procedures (PR.IP)", Id = "PR.IP", Enabled = true,
                NameLocalized = InformInternationalization.NationalizationString(ProtectWorksheetBuilder.category, "S58", "Information Protection Processes and Procedures (PR.IP)") };
            survey.Categories.Add(category);
            category.Topics.Add(CreateYesNoTopic("PR021", "S59", "Information Technology/Industrial Control Systems", "S60",
                "Has your organization created and maintained a baseline configuration of information technology/industrial control systems incorporating security principles (e.g. concept of least functionality)? Attach any supporting documents."));
            category.Topics.Add(CreateYesNoTopic("PR022", "S61", "System Development Life Cycle", "S62",
                "Has your organization implemented a System Development Life Cycle to manage systems? Attach any supporting documents."));
            category.Topics.Add(CreateYesNoTopic("PR023", "S63", "Configuration Change Control Processes", "S64",
                "Does your organization have configuration change control processes in place? Attach any supporting documents."));
            category.Topics.Add(CreateYesNoTopic("PR024", "S65", "Information Backups", "S66",
                "Are backups of information conducted, maintained, and tested? Attach any supporting documents."));
            category.Topics.Add(CreateYesNoTopic("PR025", "S67", "Physical Operating Environment", "S68",
                "Are policy and regulations regarding the physical operating environment for organizational assets met? Attach any supporting documents."));
            category.Topics.Add(CreateYesNoTopic("PR026", "S69", "Data Destruction", "S70",
                "Is data destroyed according to policy? Attach any supporting documents."));
            category.Topics.Add(CreateYesNoTopic("PR027", "S71", "Protection Process Improvement", "S72",
                "Are protection processes regularly reviewed and improved? Attach any supporting documents."));
            category.Topics.Add(CreateYesNoTopic("PR028", "S73", "Protection Technology Effectiveness", "S74",
                "Is the effectiveness of protection technologies shared? Attach any supporting documents."));
            category.Topics.Add(CreateYesNoTopic("PR029", "S75", "Response and Recovery Plans", "S76",
                "Are response plans (Incident Response and Business Continuity) and recovery plans (Incident Recovery and Disaster Recovery) in place and managed? Attach any supporting documents."));
            category.Topics.Add(CreateYesNoTopic("PR030", "S77", "Response and Recovery Plan Testing", "S78",
                "Are response and recovery plans regularly tested? Attach any supporting documents."));
            category.Topics.Add(CreateYesNoTopic("PR031", "S79", "Human Resources Practices", "S80",
                "Is Cybersecurity included in human resources practices (e.g., deprovisioning, personnel screening)? Attach any supporting documents."));
            category.Topics.Add(CreateYesNoTopic("PR032", "S81", "Vulnerability Management Plan", "S82",
                "Has a vulnerability management plan been developed and implemented? Attach any supporting documents."));
        }

        /// <summary>
        /// Builds PR.MA with two Yes/No topics, PR033 and PR034.
        /// </summary>
        private static void AddPRMACategory(Survey.Model.Survey survey, AssessmentData ad)
        {
            Category category = new Category() { Name = "Maintenance (PR.MA)", Id = "PR.MA", Enabled = true,
                NameLocalized = InformInternationalization.NationalizationString(ProtectWorksheetBuilder.category, "S87", "Maintenance (PR.MA)") };
            survey.Categories.Add(category);
            category.Topics.Add(CreateYesNoTopic("PR033", "S88", "Maintenance and Repair of Organizational Assets", "S89",
                "Are maintenance and repair of organizational assets performed and logged, with approved and controlled tools? Attach any supporting documents."));
            category.Topics.Add(CreateYesNoTopic("PR034", "S90", "Remote Maintenance of Organizational Assets", "S91",
                "Is remote maintenance of organizational assets approved, logged, and performed in a manner that prevents unauthorized access? Attach any supporting documents."));
        }

        /// <summary>
        /// Builds PR.PT with five Yes/No topics, PR036 through PR040. Only PR036 and PR037 ask for
        /// a policy attachment.
        /// </summary>
        private static void AddPRPTCategory(Survey.Model.Survey survey, AssessmentData ad)
        {
            Category category = new Category() { 
                Name = "Protective Technology (PR.PT)", Id = "PR.PT", Enabled = true, NameLocalized = InformInternationalization.NationalizationString(ProtectWorksheetBuilder.category, "S92", "Protective Technology (PR.PT)") };
            survey.Categories.Add(category);
            category.Topics.Add(CreateYesNoTopic("PR036", "S93", "Audit/log Records", "S94",
                "Are audit/log records determined, documented, implemented, and reviewed in accordance with policy? Attach a copy of the relevant Policy and Procedures."));
            category.Topics.Add(CreateYesNoTopic("PR037", "S95", "Removable Media", "S96",
                "Is removable media protected and its use restricted according to policy? Attach a copy of the relevant Policy and Procedures."));
            category.Topics.Add(CreateYesNoTopic("PR038", "S97", "Principle of Least Functionality", "S98",
                "Is the principle of least functionality incorporated by configuring systems to provide only essential capabilities?"));
            category.Topics.Add(CreateYesNoTopic("PR039", "S99", "Communication and Control Networks", "S100",
                "Are communications and control networks protected?"));
            category.Topics.Add(CreateYesNoTopic("PR040", "S101", "Resilience Requirements", "S102",
                "Are mechanisms (e.g., failsafe, load balancing, hot swap, etc.) implemented to achieve resilience requirements in normal and adverse situations? Please note the type of mechanisms."));
        }

        /// <summary>
        /// Creates a multiple-choice topic with exactly two choices, "Yes" then "No". The
        /// unlocalized Label values are what the follow-up wiring matches on. The localized labels
        /// always use ids "S20" and "S21", whatever the topic.
        /// </summary>
        private static Topic CreateYesNoTopic(String Id, String NameId, String NameDef, String InstrId, String InstDef, bool isMandatory = true)
        {
            Topic prac001 = CreateTopic(Id, NameId, NameDef, InstrId, InstDef, isMandatory: isMandatory);
            // The choice must keep the exact Label "Yes". Every follow-up lookup in this class
            // filters on that literal.
            prac001.Choices.Add(new Choice() { Label = "Yes", LabelLocalized = InformInternationalization.NationalizationString(ProtectWorksheetBuilder.category, "S20", "Yes") });
            prac001.Choices.Add(new Choice() { Label = "No", LabelLocalized = InformInternationalization.NationalizationString(ProtectWorksheetBuilder.category, "S21", "No") });
            return prac001;
        }

        /// <summary>
        /// Builds on CreateYesNoTopic, then appends a third choice whose Label and localized
        /// default are both NaDef. The result has the order Yes, No, N/A.
        /// </summary>
        private static Topic CreateYesNoNATopic(String Id, String NameId, String NameDef, String InstrId, String InstDef, String NaId, String NaDef, bool isMandatory = true)
        {
            Topic prac003 = CreateYesNoTopic(Id, NameId, NameDef, InstrId, InstDef, isMandatory);
            prac003.Choices.Add(new Choice() { Label = NaDef, LabelLocalized = InformInternationalization.NationalizationString(ProtectWorksheetBuilder.category, NaId, NaDef) });
            return prac003;
        }

        /// <summary>
        /// Creates a free-form text topic with no choices. In this class it is used only for
        /// follow-ups hung off a "Yes" choice.
        /// </summary>
        private static Topic CreateTextTopic(String Id, String NameId, String NameDef, String InstrId, String InstDef, bool isMandatory = true)
        {
            Topic prac003 = CreateTopic(Id, NameId, NameDef, InstrId, InstDef, Style: SurveyHelper.TopicStyle.FreeForm, isMandatory: isMandatory);
            return prac003;
        }

        /// <summary>
        /// Shared constructor for every topic in this class. The name and instructions are stored
        /// both as given and as localized through their ids. The style defaults to MultipleChoice,
        /// which is what Yes/No topics rely on.
        /// </summary>
        private static Topic CreateTopic(String Id, String NameId, String NameDef, String InstrId, String InstDef, SurveyHelper.TopicStyle Style = SurveyHelper.TopicStyle.MultipleChoice, bool isMandatory = true)
        {
            Topic topic = new Topic()
            {
                Id = Id,
                Name = NameDef,
                NameLocalized = InformInternationalization.NationalizationString(ProtectWorksheetBuilder.category, NameId, NameDef),
                Instructions = InstDef,
                InstructionsLocalized = InformInternationalization.NationalizationString(ProtectWorksheetBuilder.category, InstrId, InstDef),
                Style = Style
            };
            // Defaults to true, and no caller in this class passes false, so every topic built
            // here, follow-ups included, is mandatory.
            topic.IsMandatory = isMandatory;
            return topic;
        }

        /// <summary>
        /// Creates a topic with the Table style and stores the caller's InformTable on it. The
        /// caller supplies the columns and permissions.
        /// </summary>
        private static Topic CreateTableTopic(String Id, String NameId, String NameDef, String InstrId, String InstDef, InformTable table, bool isMandatory = true)
        {
            Topic topic = CreateTopic(Id, NameId, NameDef, InstrId, InstDef, SurveyHelper.TopicStyle.Table, isMandatory: isMandatory);
            topic.Table = table;
            return topic;
        }
    }
}
