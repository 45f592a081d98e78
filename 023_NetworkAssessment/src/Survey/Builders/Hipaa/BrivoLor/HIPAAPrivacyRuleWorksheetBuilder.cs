/*
 * Builds a new HIPAA Privacy Rule worksheet as a tree of survey objects and returns it, creating a
 * fresh tree on each call. Generate sets the survey-wide fields, hands all content to one private
 * helper, and then calls the survey's section-numbering method once the tree is complete. The
 * helper builds a single category. Only the lead questions of each section go straight into that
 * category. Every other question can be reached only through the FollowUpTopics list of its
 * parent's "Yes" choice, and no "No" choice lists any follow-ups. All forty topics are mandatory
 * multiple-choice items with exactly two choices, "Yes" added first and "No" second.
 */
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Model.Hipaa;
using NetworkAssessment.Survey.Util;
using System.Collections.Generic;
using System.Linq;

namespace NetworkAssessment.Survey.Builders.Hipaa.BrivoLor
{
    /// <summary>
    /// Has no fields and only static methods, so it keeps no state between calls and callers never
    /// need an instance.
    /// </summary>
    public class HIPAAPrivacyRuleWorksheetBuilder
    {
        /// <summary>
        /// Returns a finished worksheet with one category. It allocates a new Survey and new topic
        /// objects on each call, so two results never share topic or choice objects. The steps run
        /// in order: set the header fields, add the content, then call the numbering method last.
        /// </summary>
        public static Model.Survey Generate()
        {
            // A fresh Survey on every call means nothing built here can leak into a later call's
            // result.
            Model.Survey survey = new Model.Survey();

            // The title comes from HipaaConstants, not from a literal, so changing the constant
            // there also renames this worksheet.
            survey.Name = HipaaConstants.TITLE_PRIVACYRULE;
            // This text only names the expected respondent. Nothing in this builder checks or
            // restricts who answers.
            survey.Instructions = "Complete the following worksheet regarding the HIPAA Privacy Rule. This worksheet should be completed by an Internal Auditor.";

            // Form type and module describe the survey as a whole. Nothing later in this builder
            // reads them or depends on them, so their place in this sequence is free.
            survey.FormType = Model.Survey.InFormType.Mixed;
            // Setting the module to HIPAA is the only thing in this method that ties the survey to
            // that module, apart from its title and content.
            survey.Module = Model.Survey.InFormModule.HIPAA;

            // Adds exactly one category to survey.Categories, with all of its topics and
            // follow-ups. It must run before the numbering call below so that call works on the
            // full tree rather than an empty category list.
            AddHealtCareProviderCategory(survey);
            // A fixed value, set after the content. Nothing in this builder reads it, so moving
            // this line before or after the category call changes nothing here.
            survey.SortOrder = 4000;

            // Keep this call last. Everything it fills in is worked out from the survey as it
            // stands, so any category or topic added after this line would not be covered by that
            // pass.
            survey.PopulateCategoryTopicSectionNumbersIfNotFilled();
            // The caller receives the only reference to this tree; the builder keeps no copy.
            return survey;
        }
        /// <summary>
        /// Builds the "Policies and Procedures" category and its whole topic tree in one pass. Each
        /// commented section follows the same recipe. Create a parent topic and add it to
        /// category.Topics if it is top-level. Build each child with its own "Yes" and "No"
        /// choices. Then give the parent a "Yes" choice whose FollowUpTopics lists the children in
        /// order, and a "No" choice with none. A new topic must be attached either to
        /// category.Topics or to some parent's follow-up list; a topic attached to neither is built
        /// but cannot be reached from the survey.
        /// </summary>
        private static void AddHealtCareProviderCategory(Model.Survey survey)
        {
            // Health care provider 
            var category = new Category
            {
                Name = "Policies and Procedures",
                Id = "PAP",
                Enabled = true,
                Instructions = "",
            };
            // The category is added to the survey before any topics are put into it. All later
            // topic additions go through the same category variable.
            survey.Categories.Add(category);
            // PRW001Q is a gate question with three levels under it: its "Yes" leads to PRW001,
            // and PRW001's "Yes" leads to PRW001.A through PRW001.F. So PRW001.A–F appear only
            // after two "Yes" answers in a row.
            var prw001Q = new Topic()
            {
                Id = "PRW001Q",
                Name = "Health Care Provider",
                Instructions = "Are you a Health Care Provider?",
                Style = SurveyHelper.TopicStyle.MultipleChoice,
                IsMandatory = true
            };
            // Only the gate goes into category.Topics. PRW001 and its sub-items are never added
            // there; they are linked only through choices.
            category.Topics.Add(prw001Q);
            // PRW001 is listed as a follow-up of PRW001Q's "Yes" a few steps below, but its own
            // "Yes"/"No" choices are added only at the end of this section. So its choice list is
            // still empty when it is first linked to the gate.
            var prw001 = new Topic()
            {
                Id = "PRW001",
                Name = "Notice of Privacy Practices Policy",
                Instructions = "Do your Policies and Procedures include the requirements for a Notice of Privacy Practices? Attach a copy of the Policy & Procedures Document or portion related to the Notice of Privacy Practices Policy & Procedures.",
                Style = SurveyHelper.TopicStyle.MultipleChoice,
                IsMandatory = true
            };
            // The "Yes" choice is what links the gate to its branch. Its FollowUpTopics holds just
            // PRW001, not the six sub-items, which hang one level lower.
            prw001Q.Choices.Add(new Choice
            {
                Label = "Yes",
                FollowUpTopics = new List<Topic>() { prw001 }
            });
            // This "No" sets no FollowUpTopics, so the gate's negative answer lists nothing
            // beneath it. Every "No" in this method is built the same way.
            prw001Q.Choices.Add(new Choice
            {
                Label = "No",
            });
            // PRW001.A to PRW001.F omit IsMandatory from their initializers and set it to true
            // after their choices are added. The other topics set it inline. Either way every
            // topic in this method ends up mandatory.
            var prw001a = new Topic()
            {
                Id = "PRW001.A",
                Name = "Notice of Privacy Practices - Content",
                Instructions = "Does your Notice of Privacy Practices include all required wording and changes required by the HIPAA Omnibus Final Rule (2013)? Attach a copy of the Notice of Privacy Practices.",
                Style = SurveyHelper.TopicStyle.MultipleChoice,
            };
            // Throughout this method "Yes" is always the first choice added and "No" the second. A
            // new topic should keep that order to match the rest of the worksheet.
            prw001a.Choices.Add(new Choice
            {
                Label = "Yes"
            });
            prw001a.Choices.Add(new Choice
            {
                Label = "No",
            });
            // Setting IsMandatory here rather than inline gives the same result, because nothing
            // reads the topic between its creation and this line.
            prw001a.IsMandatory = true;
            // PRW001.B is built the same way as PRW001.A: initializer without IsMandatory, two
            // choices, then IsMandatory set to true.
            var prw001b = new Topic()
            {
                Id = "PRW001.B",
                Name = "Notice of Privacy Practices - Distribution to Patients",
                Instructions = "Do all new patients receive a Notice of Privacy Practices as required by HIPAA?",
                Style = SurveyHelper.TopicStyle.MultipleChoice,
            };
            prw001b.Choices.Add(new Choice
            {
                Label = "Yes"
            });
            prw001b.Choices.Add(new Choice
            {
                Label = "No",
            });
            prw001b.IsMandatory = true;
            // PRW001.C also follows the split pattern. Its instructions ask for an attached form,
            // but the topic itself is still a plain Yes/No choice.
            var prw001c = new Topic()
            {
                Id = "PRW001.C",
                Name = "Notice of Privacy Practices - Acknowledgment by Patients",
                Instructions = "Do all new patients sign an acknowledgment that they received your Notice of Privacy Practices, as required by HIPAA? Attach Notice of Privacy Practices Acknowledgement Form.",
                Style = SurveyHelper.TopicStyle.MultipleChoice,
            };
            prw001c.Choices.Add(new Choice
            {
                Label = "Yes"
            });
            prw001c.Choices.Add(new Choice
            {
                Label = "No",
            });
            prw001c.IsMandatory = true;
            // PRW001.D is built on the same split pattern as the other PRW001 sub-items.
            var prw001d = new Topic()
            {
                Id = "PRW001.D",
                Name = "Notice of Privacy Practices - Availability",
                Instructions = "Are printed copies of your Notice of Privacy Practices available to anyone who requests one?",
                Style = SurveyHelper.TopicStyle.MultipleChoice,
            };
            prw001d.Choices.Add(new Choice
            {
                Label = "Yes"
            });
            prw001d.Choices.Add(new Choice
            {
                Label = "No",
            });
            prw001d.IsMandatory = true;
            // PRW001.E is another split-pattern topic; its attachment request lives only in the
            // instruction text.
            var prw001e = new Topic()
            {
                Id = "PRW001.E",
                Name = "Notice of Privacy Practices - Displayed in Patient Areas",
                Instructions = "Is your Notice of Privacy Practices conspicuously displayed for patients to see? Attach photo of posted Notice of Privacy Practices displayed in patient area.",
                Style = SurveyHelper.TopicStyle.MultipleChoice,
            };
            prw001e.Choices.Add(new Choice
            {
                Label = "Yes"
            });
            prw001e.Choices.Add(new Choice
            {
                Label = "No",
            });
            prw001e.IsMandatory = true;
            // PRW001.F is the last sub-item built in this section; it becomes the sixth and last
            // entry in PRW001's follow-up list.
            var prw001f = new Topic()
            {
                Id = "PRW001.F",
                Name = "Notice of Privacy Practices - Prominently Displayed on Website",
                Instructions = "Is your Notice of Privacy Practices prominently displayed on your website as required by HIPAA? NOTE: A HIPAA Notice of Privacy Practices is different than a website privacy notice. You need both. Attach screenshot showing where the Notice of Privacy Practices is posted on your website.",
                Style = SurveyHelper.TopicStyle.MultipleChoice,
            };
            prw001f.Choices.Add(new Choice
            {
                Label = "Yes"
            });
            prw001f.Choices.Add(new Choice
            {
                Label = "No",
            });
            prw001f.IsMandatory = true;
            // PRW001's "Yes" lists all six sub-items in the order A to F. Reordering this list
            // changes their order under PRW001, and leaving one out makes that topic unreachable
            // even though it is still built above.
            prw001.Choices.Add(new Choice
            {
                Label = "Yes",
                FollowUpTopics = new List<Topic>() { prw001a, prw001b, prw001c, prw001d, prw001e, prw001f }
            });
            // This completes PRW001's choices, long after PRW001 was linked to PRW001Q. The
            // two-level chain is only fully formed at this point.
            prw001.Choices.Add(new Choice
            {
                Label = "No",
            });
            // Group Health Plans
            var prw002q = new Topic()
            {
                Id = "PRW002Q",
                Name = "Group Health Plans",
                Instructions = "Are you a Group Health Plan provider?",
                Style = SurveyHelper.TopicStyle.MultipleChoice,
                IsMandatory = true
            };
            // Like PRW001Q, PRW002Q is the only topic of its section placed at top level. PRW002
            // to PRW005 hang directly under its "Yes", with no middle level.
            category.Topics.Add(prw002q);
            // PRW002 to PRW005 use undotted Ids even though they are follow-ups, and all four
            // share the same Name. Only their Ids and instruction texts tell them apart, so any
            // code that matches topics by Name cannot distinguish them.
            var prw002 = new Topic()
            {
                Id = "PRW002",
                Name = "Notice of Privacy Practices (Group Health Plans)",
                Instructions = "Do your Policies and Procedures include the requirements for providing and displaying a Notice of Privacy Practices? Attach a copy of the Policy & Procedures Document or portion related to the Notice of Privacy Practices Policy & Procedures.",
                Style = SurveyHelper.TopicStyle.MultipleChoice,
                IsMandatory = true
            };
            // PRW002 gets a plain "Yes" with no follow-ups. This branch is two levels deep, not
            // three as in the provider branch.
            prw002.Choices.Add(new Choice
            {
                Label = "Yes"
            });
            prw002.Choices.Add(new Choice
            {
                Label = "No",
            });
            // PRW003 is built like PRW002, but it is a sibling under PRW002Q's "Yes", not a child
            // of PRW002.
            var prw003 = new Topic()
            {
                Id = "PRW003",
                Name = "Notice of Privacy Practices (Group Health Plans)",
                Instructions = "Is your Notice of Privacy Practices provided in writing to all new members? Attach a copy of the Notice of Privacy Practices.",
                Style = SurveyHelper.TopicStyle.MultipleChoice,
                IsMandatory = true
            };
            prw003.Choices.Add(new Choice
            {
                Label = "Yes"
            });
            prw003.Choices.Add(new Choice
            {
                Label = "No",
            });
            // PRW004 repeats the same Name again; its Id is what identifies it.
            var prw004 = new Topic()
            {
                Id = "PRW004",
                Name = "Notice of Privacy Practices (Group Health Plans)",
                Instructions = "Is your Notice of Privacy Practices prominently displayed on your website? Attach screenshot showing where the Notice of Privacy Practices is posted on your website.",
                Style = SurveyHelper.TopicStyle.MultipleChoice,
                IsMandatory = true
            };
            prw004.Choices.Add(new Choice
            {
                Label = "Yes"
            });
            prw004.Choices.Add(new Choice
            {
                Label = "No",
            });
            // PRW005 is the last of the four siblings and the last entry in the gate's follow-up
            // list.
            var prw005 = new Topic()
            {
                Id = "PRW005",
                Name = "Notice of Privacy Practices (Group Health Plans)",
                Instructions = "Are all applicable workforce members trained in providing new members with a Notice of Privacy Practices and ensuring it is prominently displayed on your website?",
                Style = SurveyHelper.TopicStyle.MultipleChoice,
                IsMandatory = true
            };
            prw005.Choices.Add(new Choice
            {
                Label = "Yes"
            });
            prw005.Choices.Add(new Choice
            {
                Label = "No",
            });
            // The gate's "Yes" lists the four siblings in Id order. The "No" below lists none.
            prw002q.Choices.Add(new Choice
            {
                Label = "Yes",
                FollowUpTopics = new List<Topic>() { prw002, prw003, prw004, prw005 }
            });
            prw002q.Choices.Add(new Choice
            {
                Label = "No",
            });
            // Patient’s Right to Access Records
            var prw006 = new Topic()
            {
                Id = "PRW006",
                Name = "Patient's Right to Access Records Policy",
                Instructions = "Do your written Policy and Procedures include the rights of a patient to access their records? Attach a copy of the Patient's Right to Access Records Policy & Procedures",
                Style = SurveyHelper.TopicStyle.MultipleChoice,
                IsMandatory = true
            };
            // From here on, each section's lead policy question goes straight into category.Topics
            // with no gate question in front of it. So PRW006 through PRW014 always appear at top
            // level, and only their sub-items are conditional.
            category.Topics.Add(prw006);
            // PRW006's five sub-items are fully built, choices included, before the parent's "Yes"
            // choice refers to them.
            var prw006a = new Topic()
            {
                Id = "PRW006.A",
                Name = "Patient's Right to Access Records - Fees",
                Instructions = "Are your fees for accessing medical records by patients, attorneys, insurance companies, and others authorized to receive them, consistent with HIPAA and other regulations?",
                Style = SurveyHelper.TopicStyle.MultipleChoice,
                IsMandatory = true
            };
            prw006a.Choices.Add(new Choice
            {
                Label = "Yes"
            });
            prw006a.Choices.Add(new Choice
            {
                Label = "No",
            });
            // This Name uses an en dash "–" where PRW006.A uses a hyphen. A lookup by exact Name
            // must match the character actually used.
            var prw006b = new Topic()
            {
                Id = "PRW006.B",
                Name = "Patient's Right to Access Records – Response Deadline",
                Instructions = "Do you respond to requests for medical records within the timeframes required by HIPAA and other regulations?",
                Style = SurveyHelper.TopicStyle.MultipleChoice,
                IsMandatory = true
            };
            prw006b.Choices.Add(new Choice
            {
                Label = "Yes"
            });
            prw006b.Choices.Add(new Choice
            {
                Label = "No",
            });
            // The instruction text contains two newline characters, which put the NOTE in its own
            // paragraph wherever line breaks are kept.
            var prw006c = new Topic()
            {
                Id = "PRW006.C",
                Name = "Patient's Right to Access Mental Health Records",
                Instructions = "Do you provide patients copies of their mental health records in accordance with HIPAA and other regulations? Attach Patient's Right to Access Records Policy & Procedures.\n\nNOTE: Are you familiar with your state laws? HIPAA does not require that psychotherapy notes be provided to patients. California requires that psychotherapy notes be provided to patients, along with special requirements if the therapist believes their notes may cause harm to the patient or to others. Be compliant with all regulations that apply to your organization.",
                Style = SurveyHelper.TopicStyle.MultipleChoice,
                IsMandatory = true
            };
            prw006c.Choices.Add(new Choice
            {
                Label = "Yes"
            });
            prw006c.Choices.Add(new Choice
            {
                Label = "No",
            });
            // Another en-dash Name. Names in this method mix both dash characters, so copy the
            // existing text exactly when matching it.
            var prw006d = new Topic()
            {
                Id = "PRW006.D",
                Name = "Patient's Right to Access Records – What to Provide",
                Instructions = "Do you provide patients and other authorized entities with a Designated Record Set? Attach Patient's Right to Access Records Policy & Procedures.",
                Style = SurveyHelper.TopicStyle.MultipleChoice,
                IsMandatory = true
            };
            prw006d.Choices.Add(new Choice
            {
                Label = "Yes"
            });
            prw006d.Choices.Add(new Choice
            {
                Label = "No",
            });
            // Its instructions include explanatory text before the question itself; the answer is
            // still a plain Yes/No.
            var prw006e = new Topic()
            {
                Id = "PRW006.E",
                Name = "Patient's Right to Access Records for Deceased Individuals",
                Instructions = "HIPAA’s privacy protections continue for 50 years after death. Do you provide copies of medical records for deceased individuals in accordance with HIPAA and state laws?",
                Style = SurveyHelper.TopicStyle.MultipleChoice,
                IsMandatory = true
            };
            prw006e.Choices.Add(new Choice
            {
                Label = "Yes"
            });
            prw006e.Choices.Add(new Choice
            {
                Label = "No",
            });
            // "Yes" on PRW006 lists its five sub-items in the order A to E. Any new PRW006
            // sub-item must be added to this list to be reachable.
            prw006.Choices.Add(new Choice
            {
                Label = "Yes",
                FollowUpTopics = new List<Topic>() { prw006a, prw006b, prw006c, prw006d, prw006e }
            });
            // As elsewhere, "No" lists nothing, so a negative answer to the policy question has no
            // sub-items beneath it.
            prw006.Choices.Add(new Choice
            {
                Label = "No",
            });
            // Law Enforcement, Courts and Subpoenas
            var prw007 = new Topic()
            {
                Id = "PRW007",
                Name = "Law Enforcement, Court Orders and Subpoenas Policy",
                Instructions = "Do your Policies and Procedures include the requirements for responding to requests from law enforcement, court orders, and subpoenas (not accompanied by a court order)? Attach a copy of the Law Enforcement, Court Orders and Subpoenas Policy & Procedures.",
                Style = SurveyHelper.TopicStyle.MultipleChoice,
                IsMandatory = true
            };
            // PRW007 has one follow-up, so its "Yes" list holds a single topic.
            category.Topics.Add(prw007);
            // The training sub-item is built before the parent's choices so it can be placed in
            // the "Yes" list below.
            var prw007a = new Topic()
            {
                Id = "PRW007.A",
                Name = "Law Enforcement, Court Orders and Subpoenas - Training",
                Instructions = "Are your workforce members trained in handling law enforcement requests, court orders, and subpoenas (not accompanied by a court order), and when to involve legal counsel? Attach training materials and records.",
                Style = SurveyHelper.TopicStyle.MultipleChoice,
                IsMandatory = true
            };
            prw007a.Choices.Add(new Choice
            {
                Label = "Yes"
            });
            prw007a.Choices.Add(new Choice
            {
                Label = "No",
            });
            // This one-entry list is the only link between PRW007 and PRW007.A.
            prw007.Choices.Add(new Choice
            {
                Label = "Yes",
                FollowUpTopics = new List<Topic>() { prw007a }
            });
            prw007.Choices.Add(new Choice
            {
                Label = "No",
            });
            // Marketing
            var prw008 = new Topic()
            {
                Id = "PRW008",
                Name = "Marketing Policy",
                Instructions = "Do your Policies and Procedures include the requirements for marketing activities, including when it is OK to market to patients without their authorization, when authorization is required, and when you want to use patient photos or testimonials in your marketing? Attach a copy of the Marketing Policy & Procedures.",
                Style = SurveyHelper.TopicStyle.MultipleChoice,
                IsMandatory = true
            };
            // PRW008 follows the same one-follow-up shape as PRW007.
            category.Topics.Add(prw008);
            var prw008a = new Topic()
            {
                Id = "PRW008.A",
                Name = "Marketing Policy - Training",
                Instructions = "Are appropriate workforce members trained in HIPAA’s requirements related to marketing? Attach training materials and records.",
                Style = SurveyHelper.TopicStyle.MultipleChoice,
                IsMandatory = true
            };
            prw008a.Choices.Add(new Choice
            {
                Label = "Yes"
            });
            prw008a.Choices.Add(new Choice
            {
                Label = "No",
            });
            // PRW008.A is reachable only through this choice; it is not in category.Topics.
            prw008.Choices.Add(new Choice
            {
                Label = "Yes",
                FollowUpTopics = new List<Topic>() { prw008a }
            });
            prw008.Choices.Add(new Choice
            {
                Label = "No",
            });
            // Minimum Necessary Access
            var prw009 = new Topic()
            {
                Id = "PRW009",
                Name = "Minimum Necessary Access Policy",
                Instructions = "Do your Policies and Procedures include HIPAA’s requirements for Minimum Necessary Access? Attach a copy of the Minimum Necessary Access Policy & Procedures.",
                Style = SurveyHelper.TopicStyle.MultipleChoice,
                IsMandatory = true
            };
            // PRW009 has two follow-ups, training (A) and auditing (B), both built before the
            // parent's choices.
            category.Topics.Add(prw009);
            var prw009a = new Topic()
            {
                Id = "PRW009.A",
                Name = "Minimum Necessary Access Training",
                Instructions = "Are your workforce members trained in HIPAA’s requirements for Minimum Necessary Access? Attach training materials and records.",
                Style = SurveyHelper.TopicStyle.MultipleChoice,
                IsMandatory = true
            };
            prw009a.Choices.Add(new Choice
            {
                Label = "Yes"
            });
            prw009a.Choices.Add(new Choice
            {
                Label = "No",
            });
            // The instruction text ends in a question mark although it reads as a statement; it is
            // shown as written, with the usual Yes/No choices.
            var prw009b = new Topic()
            {
                Id = "PRW009.B",
                Name = "Minimum Necessary Access Internal Auditing",
                Instructions = "HIPAA requires that you review access to patient records to identify violations of the requirements for Minimum Necessary Access? Attach records of reviews of access to paper and electronic records.",
                Style = SurveyHelper.TopicStyle.MultipleChoice,
                IsMandatory = true
            };
            prw009b.Choices.Add(new Choice
            {
                Label = "Yes"
            });
            prw009b.Choices.Add(new Choice
            {
                Label = "No",
            });
            // The list order, A then B, follows their Ids.
            prw009.Choices.Add(new Choice
            {
                Label = "Yes",
                FollowUpTopics = new List<Topic>() { prw009a, prw009b }
            });
            prw009.Choices.Add(new Choice
            {
                Label = "No",
            });
            // Confidential Communications
            var prw010 = new Topic()
            {
                Id = "PRW010",
                Name = "Confidential Communications Policy",
                Instructions = "Do your Policies and Procedures include the HIPAA’s requirements for confidential communications? Attach a copy of the Confidential Communications Policy & Procedures.",
                Style = SurveyHelper.TopicStyle.MultipleChoice,
                IsMandatory = true
            };
            // PRW010 has three follow-ups, the most of any section after PRW006 and PRW001.
            category.Topics.Add(prw010);
            var prw010a = new Topic()
            {
                Id = "PRW010.A",
                Name = "Confidential Communications - Training",
                Instructions = "Are your workforce members trained in how to properly handle patient requests for confidential communications; what patients must authorize, and the processes and tools required for confidential communications? Attach a copy of training materials and records.",
                Style = SurveyHelper.TopicStyle.MultipleChoice,
                IsMandatory = true
            };
            prw010a.Choices.Add(new Choice
            {
                Label = "Yes"
            });
            prw010a.Choices.Add(new Choice
            {
                Label = "No",
            });
            // The instruction text asks several separate questions, but they all share one Yes/No
            // answer on this topic.
            var prw010b = new Topic()
            {
                Id = "PRW010.B",
                Name = "Confidential Communications – Documentation, Evidence",
                Instructions = "Do you have paper or electronic documents for patients to request alternative confidential communications? Are there checklists to ensure that methods and processes have been implemented to ensure patient requests are accommodated? Do you have copies of patient requests including your denial or approval? Do you have evidence that you complied with the request? Attach a copy of request forms, checklists and verifications.",
                Style = SurveyHelper.TopicStyle.MultipleChoice,
                IsMandatory = true
            };
            prw010b.Choices.Add(new Choice
            {
                Label = "Yes"
            });
            prw010b.Choices.Add(new Choice
            {
                Label = "No",
            });
            // PRW010.C uses an en dash in its Name, like PRW010.B.
            var prw010c = new Topic()
            {
                Id = "PRW010.C",
                Name = "Confidential Communications – Systems/Processes",
                Instructions = "Are automated systems in place to ensure that patient communications are consistently confidential? Attach procedures and evidence that requests are accommodated.",
                Style = SurveyHelper.TopicStyle.MultipleChoice,
                IsMandatory = true
            };
            prw010c.Choices.Add(new Choice
            {
                Label = "Yes"
            });
            prw010c.Choices.Add(new Choice
            {
                Label = "No",
            });
            // All three PRW010 sub-items are listed in the order A, B, C.
            prw010.Choices.Add(new Choice
            {
                Label = "Yes",
                FollowUpTopics = new List<Topic>() { prw010a, prw010b, prw010c }
            });
            prw010.Choices.Add(new Choice
            {
                Label = "No",
            });
            // Business Associates
            var prw011 = new Topic()
            {
                Id = "PRW011",
                Name = "Business Associates Policy",
                Instructions = "Do your Policies and Procedures include the requirements for working with Business Associates? Attach a copy of the Business Associates Policy & Procedures.",
                Style = SurveyHelper.TopicStyle.MultipleChoice,
                IsMandatory = true
            };
            // PRW011 has two follow-ups, training and agreements.
            category.Topics.Add(prw011);
            var prw011a = new Topic()
            {
                Id = "PRW011.A",
                Name = "Business Associates Management Training",
                Instructions = "Are all applicable workforce members trained in managing Business Associate relationships? Attach training materials and records.",
                Style = SurveyHelper.TopicStyle.MultipleChoice,
                IsMandatory = true
            };
            prw011a.Choices.Add(new Choice
            {
                Label = "Yes"
            });
            prw011a.Choices.Add(new Choice
            {
                Label = "No",
            });
            var prw011b = new Topic()
            {
                Id = "PRW011.B",
                Name = "Business Associate Agreements",
                Instructions = "Do you have vendors and contractors sign Business Associate Agreements? Attach copy of Business Associates Agreements",
                Style = SurveyHelper.TopicStyle.MultipleChoice,
                IsMandatory = true
            };
            prw011b.Choices.Add(new Choice
            {
                Label = "Yes"
            });
            prw011b.Choices.Add(new Choice
            {
                Label = "No",
            });
            // Both sub-items appear only through this "Yes" choice.
            prw011.Choices.Add(new Choice
            {
                Label = "Yes",
                FollowUpTopics = new List<Topic>() { prw011a, prw011b }
            });
            prw011.Choices.Add(new Choice
            {
                Label = "No",
            });
            // Authorizations for Uses & Disclosures
            var prw012 = new Topic()
            {
                Id = "PRW012",
                Name = "Authorizations for Uses & Disclosures Policy",
                Instructions = "Do your Policies and Procedures include the requirements for authorizations for use and disclosures? Attach a copy of the Authorizations for Uses & Disclosures Policy & Procedures.",
                Style = SurveyHelper.TopicStyle.MultipleChoice,
                IsMandatory = true
            };
            // PRW012 has two follow-ups, training and forms.
            category.Topics.Add(prw012);
            var prw012a = new Topic()
            {
                Id = "PRW012.A",
                Name = "Authorizations for Uses & Disclosures Training",
                Instructions = "Are your workforce members trained in handling authorizations for uses and disclosures? Attach training material and records.",
                Style = SurveyHelper.TopicStyle.MultipleChoice,
                IsMandatory = true
            };
            prw012a.Choices.Add(new Choice
            {
                Label = "Yes"
            });
            prw012a.Choices.Add(new Choice
            {
                Label = "No",
            });
            var prw012b = new Topic()
            {
                Id = "PRW012.B",
                Name = "Authorizations for Uses & Disclosures Documents/Forms",
                Instructions = "Do you have Authorization for Uses and Disclosures forms that meet HIPAA’s requirements? Attach a copy of the Authorizations for Uses & Disclosures Form.",
                Style = SurveyHelper.TopicStyle.MultipleChoice,
                IsMandatory = true
            };
            prw012b.Choices.Add(new Choice
            {
                Label = "Yes"
            });
            prw012b.Choices.Add(new Choice
            {
                Label = "No",
            });
            // The follow-ups are listed as A then B. Neither is placed at top level.
            prw012.Choices.Add(new Choice
            {
                Label = "Yes",
                FollowUpTopics = new List<Topic>() { prw012a, prw012b }
            });
            prw012.Choices.Add(new Choice
            {
                Label = "No",
            });
            // Uses & Disclosures – Emergencies & Disasters
            var prw013 = new Topic()
            {
                Id = "PRW013",
                Name = "Uses & Disclosures – Emergencies & Disasters",
                Instructions = "Do your Policies and Procedures include the requirements for disclosing PHI to a public or private entity authorized by law or by its charter to assist in disaster relief efforts? Attach a copy of the Emergencies & Disasters Policy & Procedures.",
                Style = SurveyHelper.TopicStyle.MultipleChoice,
                IsMandatory = true
            };
            // PRW013's Name uses en dashes. It has a single training follow-up.
            category.Topics.Add(prw013);
            var prw013a = new Topic()
            {
                Id = "PRW013.A",
                Name = "Uses & Disclosures – Emergencies & Disasters - Training",
                Instructions = "Are your workforce members trained disclosures during emergencies and disasters? Attach training materials and records.",
                Style = SurveyHelper.TopicStyle.MultipleChoice,
                IsMandatory = true
            };
            prw013a.Choices.Add(new Choice
            {
                Label = "Yes"
            });
            prw013a.Choices.Add(new Choice
            {
                Label = "No",
            });
            // PRW013.A is reachable only from here.
            prw013.Choices.Add(new Choice
            {
                Label = "Yes",
                FollowUpTopics = new List<Topic>() { prw013a }
            });
            prw013.Choices.Add(new Choice
            {
                Label = "No",
            });
            // Uses & Disclosures – Mental and Behavioral Health, including Opioid Overdose
            var prw014 = new Topic()
            {
                Id = "PRW014",
                Name = "Uses & Disclosures – Mental and Behavioral Health, including Opioid Overdose",
                Instructions = "Do your Policies and Procedures include the requirements for disclosing PHI to family, friends, and others Involved in an Individual’s care and for notification? Do your Policies and Procedures include the requirements for disclosing PHI in order to prevent harm to a person or persons? Do your Policies and Procedures include the requirements for releasing limited facility directory information to acknowledge an individual is a patient at the facility and provide basic information about the patient’s condition in general terms (e.g., critical or stable, deceased, or treated and released) if the patient has not objected to or restricted the release of such information or, if the patient is incapacitated, if the disclosure is believed to be in the best interest of the patient and is consistent with any prior expressed preferences of the patient. Attach a copy of the Uses & Disclosures – Mental and Behavioral Health, including Opioid Overdose Policy & Procedures.",
                Style = SurveyHelper.TopicStyle.MultipleChoice,
                IsMandatory = true
            };
            // PRW014 is the last top-level topic added, so it ends the category's top-level list.
            category.Topics.Add(prw014);
            // Its Id is PRW01A.A as written, so it does not share PRW014's prefix. The parent link
            // comes only from PRW014's "Yes" choice below, not from the Id text.
            var prw01Aa = new Topic()
            {
                Id = "PRW01A.A",
                Name = "Uses & Disclosures – Mental and Behavioral Health, including Opioid Overdose - Training",
                Instructions = "Are your workforce members trained in uses and disclosures related to Mental and Behavioral Health, including Opioid Overdose? Attach training materials and records.",
                Style = SurveyHelper.TopicStyle.MultipleChoice,
                IsMandatory = true
            };
            prw01Aa.Choices.Add(new Choice
            {
                Label = "Yes"
            });
            prw01Aa.Choices.Add(new Choice
            {
                Label = "No",
            });
            // The last parent-to-child link in the method. Once both PRW014 choices are added the
            // tree is complete, and Generate can run the numbering call.
            prw014.Choices.Add(new Choice
            {
                Label = "Yes",
                FollowUpTopics = new List<Topic>() { prw01Aa }
            });
            prw014.Choices.Add(new Choice
            {
                Label = "No",
            });
        }

    }

}
