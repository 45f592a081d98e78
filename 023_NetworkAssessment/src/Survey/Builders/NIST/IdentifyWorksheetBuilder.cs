/*
 * Builds the NIST CSF Identify questionnaire as a survey of seven categories. They cover policies
 * and procedures, then the asset management, business environment, governance, risk assessment,
 * risk management strategy and supply chain areas. Generate calls one Add method per category in a
 * fixed order, which sets the order of the categories in the survey, and then numbers everything.
 * Each Add method creates its category, adds it to the survey and fills it with topics through the
 * shared factories CreateYesNoTopic, CreateTextTopic and CreateTableTopic. Each factory routes
 * through CreateTopic, which pairs every name and instruction with its localized lookup under this
 * builder's category constant.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.SQLite.Data;


namespace NetworkAssessment.Survey.Builders.NIST
{
    public class IdentifyWorksheetBuilder
    {
        /// <summary>
        /// Serves both as the survey Name and as the localization namespace for every S-code lookup
        /// in this class, including the shared Yes/No labels.
        /// </summary>
        private const string category = "NIST CSF Identify Worksheet";

        /// <summary>
        /// Returns a new survey each call. The AssessmentData argument is passed down to every Add
        /// method.
        /// </summary>
        public static Model.Survey Generate(AssessmentData ad)
        {
            Model.Survey survey = new Model.Survey();

            survey.Name = category; // This is the name of the category... The building block will look up the localized name using this value
            survey.NameLocalized = InformInternationalization.NationalizationString(category, "S1", "Identify");
            survey.Instructions = "";
            survey.FormType = Model.Survey.InFormType.Mixed;
            survey.Module = Model.Survey.InFormModule.NIST;

            // The call order here is the category order in the finished survey. Policies and
            // Procedures comes first, ahead of the ID.AM through ID.SC areas.
            AddPAndPCategory(survey, ad);
            AddAssetManagementCategory(survey, ad);
            AddBusinessEnvironmentCategory(survey, ad);
            AddGovernanceCategory(survey, ad);
            AddRiskAssessmentCategory(survey, ad);
            AddRiskManagementStrategyCategory(survey, ad);
            AddSupplyChainRiskManagementCategory(survey, ad);

            // Numbering runs only after all seven categories and their topics exist, so it sees
            // the complete structure.
            survey.PopulateCategoryTopicSectionNumbersIfNotFilled();

            return survey;
        }

        /// <summary>
        /// Adds the Policies and Procedures category and its three topics: one Yes/No question on
        /// written documentation and two free-text questions about the Security Officer.
        /// </summary>
        private static void AddPAndPCategory(Model.Survey survey, AssessmentData ad)
        {
            // Policies
            Category catPoliciesAndProcedures = new Category
            {
                Name = "Policies and Procedures",
                Id = "PoliciesAndProcedures",
                Enabled = true,
                NameLocalized = InformInternationalization.NationalizationString(category, "S54", "Policies and Procedures")
            };

            // The category joins the survey before its topics are added, and the topics are added
            // to the same category object afterwards.
            survey.Categories.Add(catPoliciesAndProcedures);

            // Topic Ids ID000-1 to ID000-3 place these questions ahead of the ID001 to ID020
            // series used by the framework categories.
            catPoliciesAndProcedures.Topics.Add(CreateYesNoTopic("ID000-1", "S55", "Written Documentation", "S56",
                "Does your organization have written Policies and Procedures regarding cybersecurity? If yes, please attach.",
                true));
            
            // CreateTextTopic yields a FreeForm topic, so the Security Officer's name is typed in
            // rather than chosen.
            catPoliciesAndProcedures.Topics.Add(CreateTextTopic("ID000-2", "S57", "Security Officer", "S58",
                "Who at your company is currently acting as the Security Officer? This workforce member will be the primary point of contact for information and events related to cybersecurity.",
                true));

            catPoliciesAndProcedures.Topics.Add(CreateTextTopic("ID000-3", "S59", "Security Officer Contact", "S60",
                "Enter the contact information for your Security Officer?",
                true));
        }

        /// <summary>
        /// Adds Asset Management (ID.AM) with four Yes/No topics, ID001 to ID004. The first two ask
        /// only about assets beyond those already found by the automated inventories named in the
        /// question text.
        /// </summary>
        private static void AddAssetManagementCategory(Model.Survey survey, AssessmentData ad)
        {
            // Asset Management (ID.AM)
            Category catAssMan = new Category
            {
                Name = "Asset Management (ID.AM)",
                Id = "ID.AM",
                Enabled = true,
                NameLocalized = InformInternationalization.NationalizationString(category, "S2", "Asset Management (ID.AM)")
            };

            // Each category is added to the survey before its topics, following the same pattern
            // as every other Add method here.
            survey.Categories.Add(catAssMan);

            catAssMan.Topics.Add(CreateYesNoTopic("ID001", "S3", "Physical devices and systems", "S4",
                "An automated inventory of assets was performed as part of this assessment. The discovered assets can be seen in the Asset Inventory Worksheet. Are there additional assets that you wish to attach to this assessment? If yes, please attach files listing the additional assets.",
                true));


            catAssMan.Topics.Add(CreateYesNoTopic("ID002", "S5", "Software platforms and applications", "S6",
                "An automated inventory of installed software was performed as part of this assessment. The discovered software inventory can be seen in the Application Inventory Worksheet. Are there additional software platform or application descriptions that you wish to attach to this assessment? If yes, please attach files listing the additional assets.",
                true));

            catAssMan.Topics.Add(CreateYesNoTopic("ID003", "S7", "Organizational communication and data flows", "S8",
                "Are organizational communication and data flows mapped? Please attach supporting documentation.",
                 true));

            // Passing isMandatory explicitly as true matches the factory default. Each topic in
            // this class is created mandatory this way, because Generate never calls a survey-wide
            // mandatory setter.
            catAssMan.Topics.Add(CreateYesNoTopic("ID004", "S9", "Cybersecurity Roles and Responsibilities for Workforce and Third-Party Stakeholders", "S10",
                "Are Cybersecurity roles and responsibilities for the entire workforce and third-party stakeholders (e.g., suppliers, customers, partners) established in the organization's Policies and Procedures?",
                true));
        }

        /// <summary>
        /// Adds Business Environment (ID.BE) with five Yes/No topics, ID005 to ID009. Several ask
        /// the respondent to note when and to whom information was communicated, which must be
        /// written in alongside the Yes/No answer.
        /// </summary>
        private static void AddBusinessEnvironmentCategory(Model.Survey survey, AssessmentData ad)
        {
            // Business Environment(ID.BE)
            Category catBusEnv = new Category
            {
                Name = "Business Environment (ID.BE)",
                Id = "ID.BE",
                Enabled = true,
                NameLocalized = InformInternationalization.NationalizationString(category, "S11", "Business Environment (ID.BE)")
            };

            survey.Categories.Add(catBusEnv);

            // The topic Id, the name key and the instruction key form a triple. Here ID005 uses
            // S12 for the name and S13 for the instructions, and later topics follow the same
            // pairing of consecutive S-codes.
            catBusEnv.Topics.Add(CreateYesNoTopic("ID005", "S12", "Role in Supply Chain", "S13",
                "Has the organization's role in the supply chain been identified and communicated? If yes, please note when and who was notified.",
                true));

            catBusEnv.Topics.Add(CreateYesNoTopic("ID006", "S14", "Role in Critical Infrastructure and Industry Sector", "S15",
                "Has the organization's place in critical infrastructure and its industry sector been identified and communicated? If yes, please note when and who was notified.",
                true));

            catBusEnv.Topics.Add(CreateYesNoTopic("ID007", "S16", "Priorities for Organizational Mission, Objectives, and Activities", "S17",
                "Have the priorities for organizational mission, objectives, and activities been established and communicated? If yes, please note when and who was notified.",
                true));

            catBusEnv.Topics.Add(CreateYesNoTopic("ID008", "S18", "Delivery of Critical Services", "S19",
                "Have the dependencies and critical functions for delivery of critical services been established? Please attach relevant documentation.",
                true));

            catBusEnv.Topics.Add(CreateYesNoTopic("ID009", "S20", "Resilience Requirements", "S21",
                 "Have the resilience requirements to support delivery of critical services been established for all operating states (e.g. under duress/attack, during recovery, normal operations)? Please attach relevant documentation.",
                 true));
        }

        /// <summary>
        /// Adds Governance (ID.GV) with three Yes/No topics, ID010 to ID012, about policy, roles
        /// and legal requirements.
        /// </summary>
        private static void AddGovernanceCategory(Model.Survey survey, AssessmentData ad)
        {
            // Governance (ID.GV)
            Category catGovernance = new Category
            {
                Name = "Governance (ID.GV)",
                Id = "ID.GV",
                Enabled = true,
                NameLocalized = InformInternationalization.NationalizationString(category, "S22", "Governance (ID.GV)")
            };
            
            survey.Categories.Add(catGovernance);

            catGovernance.Topics.Add(CreateYesNoTopic("ID010", "S23", "Organizational Cybersecurity Policy", "S24",
                "Has the organizational cybersecurity policy been established and communicated? Attach copy of the cybersecurity policy.",
                true));

            catGovernance.Topics.Add(CreateYesNoTopic("ID011", "S25", "Cybersecurity Roles and Responsibilities for Internal Roles and External Partners", "S26",
                "Are cybersecurity roles and responsibilities coordinated and aligned with internal roles and external partners? Attach copy of the cybersecurity policy and procedures.",
                true));

            catGovernance.Topics.Add(CreateYesNoTopic("ID012", "S27", "Legal and Regulatory Requirements Regarding Cybersecurity", "S28",
                "Are legal and regulatory requirements regarding cybersecurity, including privacy and civil liberties obligations, understood and managed?",
                true));
        }

        /// <summary>
        /// Adds Risk Assessment (ID.RA) with one Yes/No topic and one table topic. This is the only
        /// category in this class that builds its own table.
        /// </summary>
        private static void AddRiskAssessmentCategory(Model.Survey survey, AssessmentData ad)
        {
            // Risk Assessment (ID.RA)
            Category catRiskAssessment = new Category
            {
                Name = "Risk Assessment (ID.RA)",
                Id = "ID.RA",
                Enabled = true,
                NameLocalized = InformInternationalization.NationalizationString(category, "S31", "Risk Assessment (ID.RA)")
            };
            
            survey.Categories.Add(catRiskAssessment);
            
            // The question builds on the missing-patch scan of Windows assets and asks only about
            // vulnerabilities found beyond it.
            catRiskAssessment.Topics.Add(CreateYesNoTopic("ID013", "S32", "Asset Vulnerabilities", "S33",
                "As part of the Risk Assessment process, a scan for missing critical security patches on Windows assets was performed. Upon review of other systems, were any additional asset vulnerabilities identified and documented? If so, please attach documentation.",
                true));

            // The table is built inline and handed to CreateTableTopic, which attaches it as is.
            // Both columns are required free text capped at width 255. CanAddRows with an empty
            // Rows list means the table starts blank and the respondent adds one row per
            // intelligence source.
            catRiskAssessment.Topics.Add(CreateTableTopic("ID014", "S34", "Cyber Threat Intelligence", "S35",
                "Please list any cyber threat intelligence source(s) your organization receives information from (including NIST).",
                new InformTable {
                    Columns =
                        new List<InformTableColumn>() {
                            new InformTableColumn
                            {
                                // The plain Header and its S36 or S37 localized lookup are set as
                                // a pair, so changing one means changing its default text in the
                                // other.
                                Header = "Source",
                                HeaderLocalized = InformInternationalization.NationalizationString(category, "S36", "Source"),
                                IsRequired = true,
                                ColumnStyle = SurveyHelper.ColumnStyle.Text, Defaultvalue = "", IsKey = false, Width = 255
                            },
                            new InformTableColumn
                            {
                                Header = "URL",
                                HeaderLocalized = InformInternationalization.NationalizationString(category, "S37", "URL"),
                                IsRequired = true,
                                ColumnStyle = SurveyHelper.ColumnStyle.Text, Defaultvalue = "", IsKey = false, Width = 255
                            }

                        },
                    Permissions = SurveyHelper.TablePermissions.CanAddRows,
                    Rows = new List<InformTableRow>()
                },
                true));
        }

        /// <summary>
        /// Adds Risk Management Strategy (ID.RM) with a single Yes/No topic, ID015.
        /// </summary>
        private static void AddRiskManagementStrategyCategory(Model.Survey survey, AssessmentData ad)
        {
            // Risk Management Strategy (ID.RM)
            Category catRiskManagementStrategy = new Category
            {
                Name = "Risk Management Strategy (ID.RM)",
                Id = "ID.RM",
                Enabled = true,
                NameLocalized = InformInternationalization.NationalizationString(category, "S38", "Risk Management Strategy (ID.RM)")
            };
            
            survey.Categories.Add(catRiskManagementStrategy);

            // The long instruction is joined from two string literals with +. The same
            // concatenated text is passed both as Instructions and as the default for the S40
            // lookup.
            catRiskManagementStrategy.Topics.Add(CreateYesNoTopic("ID015", "S39", "Risk Management Strategy", "S40",
                "A crucial part of the NIST Cyber Security framework is a clearly documented Risk Management Strategy. The strategy needs to be established, managed, and agreed to by organizational stakeholders. It also needs to have organizational risk tolerance determined and clearly expressed. Additionally, the organization's determination of " +
                "risk tolerance should be informed by its role in critical infrastructure or sector specific risk analysis. Do the organization's Cybersecurity Policies and Procedures define a Risk Management Strategy that meets the above criteria? Please attach a copy of the relevant Cybersecurity Policies and Procedures and other supporting documentation.",
                true));
        }

        /// <summary>
        /// Adds the Supply Chain Risk Management category with five topics, ID016 to ID020: four
        /// Yes/No questions and one free-text question (ID017) that asks for a description of the
        /// assessment process.
        /// </summary>
        private static void AddSupplyChainRiskManagementCategory(Model.Survey survey, AssessmentData ad)
        {
            // Supply Chain Risk Management (ID.SC)
            Category catSupplyChainRiskManagement = new Category
            {
                Name = "Supply Chain Risk Management (ID.SC)",
                Id = "ID.RC",
                Enabled = true,
                NameLocalized = InformInternationalization.NationalizationString(category, "S41", "Supply Chain Risk Management (ID.SC)")
            };
            
            survey.Categories.Add(catSupplyChainRiskManagement);

            catSupplyChainRiskManagement.Topics.Add(CreateYesNoTopic("ID016", "S42", "Supply Chain Risk Management", "S43",
                "Does your organization have all necessary cyber supply chain risk management processes identified, established, assessed, managed, and agreed to by organizational stakeholders? Please attach a copy of the relevant Cybersecurity Policies and Procedures and other support documentation.",
                true));

            // This is the only free-text topic in the supply chain category, because it asks for a
            // description rather than a Yes/No answer.
            catSupplyChainRiskManagement.Topics.Add(CreateTextTopic("ID017", "S44", "Suppliers and Third-Party Partners of Information Systems, Components, and Services", "S45",
                "Describe the cyber supply chain risk assessment process used to identify, prioritize, and assess suppliers and third-party partners of information systems, components, and services.",
                true));

            catSupplyChainRiskManagement.Topics.Add(CreateYesNoTopic("ID018", "S46", "Suppliers and Third-Party Partners", "S47",
                "Are contracts with suppliers and third-party partners used to implement appropriate measures designed to meet the objectives of an organization’s cybersecurity program and Cyber Supply Chain Risk Management Plan?",
                true));

            catSupplyChainRiskManagement.Topics.Add(CreateYesNoTopic("ID019", "S48", "Assessment of Suppliers and Third-Party Partners", "S49",
                "Are suppliers and third-party partners routinely assessed using audits, test results, or other forms of evaluations to confirm they are meeting their contractual obligations? Please attach or retain records of the assessments.",
                true));

            catSupplyChainRiskManagement.Topics.Add(CreateYesNoTopic("ID020", "S50", "Response and recovery with Suppliers and Third-Party Partners", "S51",
                "Are response and recovery planning and testing conducted with suppliers and third-party providers? Attach any supporting documentation regarding the latest test.",
                true));
        }

        /// <summary>
        /// Builds a multiple-choice topic through CreateTopic and then adds exactly two choices,
        /// Yes and then No. It expects the new Topic to already hold a Choices list to add to.
        /// </summary>
        private static Topic CreateYesNoTopic(String Id, String NameId, string NameDef, string InstrId, string InstDef, bool isMandatory = true)
        {
            Topic t = CreateTopic(Id, NameId, NameDef, InstrId, InstDef, SurveyHelper.TopicStyle.MultipleChoice, isMandatory);

            // The S52 and S53 labels are shared by every Yes/No topic in this class, so changing
            // their text changes it in all of them at once.
            t.Choices.Add(new Choice { Label = "Yes", LabelLocalized = InformInternationalization.NationalizationString(category, "S52", "Yes") });
            t.Choices.Add(new Choice { Label = "No", LabelLocalized = InformInternationalization.NationalizationString(category, "S53", "No") });

            return t;

        }

        /// <summary>
        /// A FreeForm topic with no choices or table, built entirely by CreateTopic.
        /// </summary>
        private static Topic CreateTextTopic(String Id, String NameId, string NameDef, string InstrId, string InstDef, bool isMandatory = true)
        {
            Topic t = CreateTopic(Id, NameId, NameDef, InstrId, InstDef, SurveyHelper.TopicStyle.FreeForm, isMandatory);

            return t;

        }

        /// <summary>
        /// Central factory behind the other three. It sets the Id, the plain name and instructions,
        /// and their localized lookups keyed by NameId and InstrId, with the plain texts as
        /// defaults. Style defaults to MultipleChoice when omitted.
        /// </summary>
        private static Topic CreateTopic(String Id, String NameId, string NameDef, string InstrId, string InstDef, SurveyHelper.TopicStyle Style = SurveyHelper.TopicStyle.MultipleChoice, bool isMandatory = true)
        {
            Topic t = new Topic
            {
                Id = Id,
                Name = NameDef,
                NameLocalized = InformInternationalization.NationalizationString(category, NameId, NameDef),
                Instructions = InstDef,
                InstructionsLocalized = InformInternationalization.NationalizationString(category, InstrId, InstDef),
                Style = Style
            };
            // IsMandatory is set after the initializer. Callers pass true throughout this class,
            // and only the factory parameter controls it.
            t.IsMandatory = isMandatory;

            return t;

        }

        /// <summary>
        /// Wraps CreateTopic with the Table style and attaches the caller's table. The table's
        /// columns, permissions and rows must be set by the caller beforehand.
        /// </summary>
        private static Topic CreateTableTopic(String Id, String NameId, string NameDef, string InstrId, string InstDef, InformTable table, bool isMandatory = true)
        {

            Topic t = CreateTopic(Id, NameId, NameDef, InstrId, InstDef, SurveyHelper.TopicStyle.Table, isMandatory);

            // The table object passed in is assigned directly, so later changes the caller makes
            // to it also appear on this topic.
            t.Table = table;

            return t;

        }
    }
}
