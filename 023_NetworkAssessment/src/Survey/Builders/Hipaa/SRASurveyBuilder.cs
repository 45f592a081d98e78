/*
 * Builds the HIPAA security risk assessment survey as a fixed tree of Topic objects, each with
 * Choice answers, some of which carry follow-up topics attached under one answer. Generate creates
 * the Survey and hands it to GeneralCategory, which calls each topic factory in turn, marks the
 * result mandatory and adds it to a single "General" category in a set order. The factories share
 * no state except the static uniqueIdString list, which only OrganizationClassified appends to. No
 * assessment data is read, and each call builds a new object graph.
 */
using NetworkAssessment.Survey.Model.Hipaa;
using NetworkAssessment.Survey.Model;
using System.Collections.Generic;
using NetworkAssessment.Survey.Util;

namespace NetworkAssessment.Survey.Builders.Hipaa
{
	/// <summary>
	/// All members are static; callers use Generate, while the topic and category factories have no
	/// access modifier and so are private to the class.
	/// </summary>
	public class SRASurveyBuilder
	{
		/// <summary>
		/// Holds the GetUniqueId results for the organization topic and its EMR follow-up. It is
		/// public and static and nothing here clears it, so each run of OrganizationClassified,
		/// including the one inside TestQuestion, adds two more entries for the life of the
		/// process.
		/// </summary>
		public static List<string> uniqueIdString = new List<string>();



		#region Topics

		/// <summary>
		/// Unlike the other topics, the returned organization question takes its Id from
		/// GetUniqueId rather than a fixed "g" string.
		/// </summary>
		static Topic OrganizationClassified()
		{
			var TopicOrganisation = new Topic();
			TopicOrganisation.Name = "Type of organization";
			TopicOrganisation.Instructions = "What type of organization are you classified as?";
			TopicOrganisation.Style = SurveyHelper.TopicStyle.MultipleChoice;
			TopicOrganisation.Id = TopicOrganisation.GetUniqueId();
			uniqueIdString.Add(TopicOrganisation.GetUniqueId());

			var choiceCovered = new Choice();
			choiceCovered.Label = "Covered Entity";
			var choiceBusiness = new Choice();
			choiceBusiness.Label = "Business Associate";
			var choiceService = new Choice();
			choiceService.Label = "Service Provider";

			var TopicSystemEMR = new Topic();
			TopicSystemEMR.Name = "System with ePHI";
			TopicSystemEMR.Instructions = "Do you have systems with ePHI that is critical to support decision making about patient's treatment during an emergency?";
			TopicSystemEMR.Style = SurveyHelper.TopicStyle.MultipleChoice;
			// The follow-up keeps a fixed Id in the same "g" plus letter pattern used for
			// follow-ups elsewhere (g2a, g6a, g7a).
			TopicSystemEMR.Id = "g0a";
			uniqueIdString.Add(TopicSystemEMR.GetUniqueId());

			var choiceSystemYes = new Choice();
			choiceSystemYes.Label = "Yes";
			var choiceOrganisationNo = new Choice();
			choiceOrganisationNo.Label = "No";
			TopicSystemEMR.Choices.Add(choiceSystemYes);
			TopicSystemEMR.Choices.Add(choiceOrganisationNo);


			TopicOrganisation.Choices.Add(choiceCovered);
			TopicOrganisation.Choices.Add(choiceBusiness);
			TopicOrganisation.Choices.Add(choiceService);

			/* Show EMR topic only if "Business Associate" answer is selected */
			choiceBusiness.FollowUpTopics.Add(TopicSystemEMR);

			return TopicOrganisation;
		}

		/// <summary>
		/// Free-form topic with no choices.
		/// </summary>
		static Topic PracticeSize()
		{
			var TopicPracticesize = new Topic();
			TopicPracticesize.Name = "Size of organization";
			TopicPracticesize.Instructions = "What is the size of your practice/organization?";
			TopicPracticesize.Style = SurveyHelper.TopicStyle.FreeForm;
			TopicPracticesize.Id = "g1";

			return TopicPracticesize;
		}

		/// <summary>
		/// Yes/No policy question; only the "Yes" choice carries the free-form follow-up asking for
		/// the document title (g2a).
		/// </summary>
		static Topic PolicyDocumented()
		{
			var TopicPolicy = new Topic();
			TopicPolicy.Name = "Policy Documented";
			TopicPolicy.Instructions = "A9 - §164.308(a)(1)(ii)(C) Required Do you have a specific documented policy to discipline workforce members who have access to your organization's ePHI if they are found to have violated the office's policies to prevent system misuse, abuse, and any harmful activities that involve your practice's ePHI?";
			TopicPolicy.Style = SurveyHelper.TopicStyle.MultipleChoice;
			TopicPolicy.Id = "g2";
			var choiceA9yes = new Choice();
			choiceA9yes.Label = "Yes";
			var choiceA9no = new Choice();
			choiceA9no.Label = "No";
			var TopicDOCTitle = new Topic();
			TopicDOCTitle.Name = "Document Title";
			TopicDOCTitle.Instructions = "What is the title of that document?";
			TopicDOCTitle.Style = SurveyHelper.TopicStyle.FreeForm;
			TopicDOCTitle.Id = "g2a";


			TopicPolicy.Choices.Add(choiceA9yes);
			TopicPolicy.Choices.Add(choiceA9no);

			choiceA9yes.FollowUpTopics.Add(TopicDOCTitle);

			return TopicPolicy;
		}

		/// <summary>
		/// Plain Yes/No question with no follow-ups.
		/// </summary>
		static Topic SecurityAwareness()
		{
			var TopicAwareness = new Topic();
			TopicAwareness.Name = "Security Awareness";
			TopicAwareness.Instructions = "A10 - §164.308(a)(1)(ii)(C) Required Does your practice include its sanction policies and procedures as part of its security awareness and training program for all workforce members?";
			TopicAwareness.Style = SurveyHelper.TopicStyle.MultipleChoice;
			TopicAwareness.Id = "g3";
			var choiceA10yes = new Choice();
			choiceA10yes.Label = "Yes";
			var choiceA10no = new Choice();
			choiceA10no.Label = "No";

			TopicAwareness.Choices.Add(choiceA10yes);
			TopicAwareness.Choices.Add(choiceA10no);
			return TopicAwareness;
		}

		/// <summary>
		/// First of two separate A13 topics: this one asks for the officer's name, SecurityOfficer2
		/// for their contact details.
		/// </summary>
		static Topic SecurityOfficer1()
		{
			var TopicSecurityoff1 = new Topic();
			TopicSecurityoff1.Name = "Security Officer";
			TopicSecurityoff1.Instructions = "A13 - §164.308(a)(2) Required Name of Security Officer who is a senior-level person whose job it is to develop and implement security policies and procedures or act as a security point of contact?";
			TopicSecurityoff1.Style = SurveyHelper.TopicStyle.FreeForm;
			TopicSecurityoff1.Id = "g4";
			return TopicSecurityoff1;
		}

		/// <summary>
		/// Second A13 topic; it has no choices and is added right after SecurityOfficer1 in
		/// GeneralCategory.
		/// </summary>
		static Topic SecurityOfficer2()
		{
			var TopicSecurityoff2 = new Topic();
			TopicSecurityoff2.Name = "Security Officer Information ";
			TopicSecurityoff2.Instructions = "A13 - §164.308(a)(2) Required Enter their contact information in the Notes area.";
			TopicSecurityoff2.Style = SurveyHelper.TopicStyle.FreeForm;
			TopicSecurityoff2.Id = "g5";
			return TopicSecurityoff2;
		}

		/// <summary>
		/// "Yes" carries the free-form contact topic g6a; "No" has no follow-up.
		/// </summary>
		static Topic SecurityOfficer3()
		{
			var TopicSecurityoff3 = new Topic();
			TopicSecurityoff3.Name = "Other Security Officer";
			TopicSecurityoff3.Instructions = "A21 - §164.308(a)(3)(i) Required Is someone other than the Security Officer designated to decide who can access ePHI (and under what conditions) and to create ePHI access rules that others can follow?";
			TopicSecurityoff3.Style = SurveyHelper.TopicStyle.MultipleChoice;
			TopicSecurityoff3.Id = "g6";
			var choiceA21yes = new Choice();
			choiceA21yes.Label = "Yes";
			var choiceA21no = new Choice();
			choiceA21no.Label = "No";
			var TopicSecurityOTHERoff = new Topic();
			TopicSecurityOTHERoff.Name = "Contact Information";
			TopicSecurityOTHERoff.Instructions = "A21a - §164.308(a)(3)(i) Required Enter the name of the designated contact as the Response. Enter their contact information in the Notes area.";
			TopicSecurityOTHERoff.Style = SurveyHelper.TopicStyle.FreeForm;
			TopicSecurityOTHERoff.Id = "g6a";

			TopicSecurityoff3.Choices.Add(choiceA21yes);
			TopicSecurityoff3.Choices.Add(choiceA21no);

			choiceA21yes.FollowUpTopics.Add(TopicSecurityOTHERoff);

			return TopicSecurityoff3;
		}

		/// <summary>
		/// Builds a two-level branch: "No" on g7 carries g7a, a multiple-choice list of reasons,
		/// and the "Alternate Solution" answer there carries free-form g7b. "Yes" has no follow-up.
		/// </summary>
		static Topic RolesAndJobDuties()
		{
			var TopicDataAccess = new Topic();
			TopicDataAccess.Name = "Roles and Job Duties";
			TopicDataAccess.Instructions = "A22 - §164.308(a)(3)(ii)(A)  Addressable Does your practice define roles and job duties for all job functions and keep written job descriptions that clearly set forth the qualifications?";
			TopicDataAccess.Style = SurveyHelper.TopicStyle.MultipleChoice;
			TopicDataAccess.Id = "g7";
			var choiceA22yes = new Choice();
			choiceA22yes.Label = "Yes";
			var choiceA22no = new Choice();
			choiceA22no.Label = "No";
			var TopicCurrentActivity = new Topic();
			TopicCurrentActivity.Name = "Current Activities";
			TopicCurrentActivity.Instructions = "A22a - If no, select from the following. Detail your current activities.";
			TopicCurrentActivity.Style = SurveyHelper.TopicStyle.MultipleChoice;
			TopicCurrentActivity.Id = "g7a";
			var choiceCost = new Choice();
			choiceCost.Label = "Cost";
			var choicePracticeSize = new Choice();
			choicePracticeSize.Label = "Practice Size";
			var choiceComplexity = new Choice();
			choiceComplexity.Label = "Complexity";
			var choiceAlternate = new Choice();
			choiceAlternate.Label = "Alternate Solution";
			var TopicAlternate = new Topic();
			TopicAlternate.Name = "Alternate Solution";
			TopicAlternate.Instructions = "Note the alternate solution";
			TopicAlternate.Style = SurveyHelper.TopicStyle.FreeForm;
			TopicAlternate.Id = "g7b";

			TopicDataAccess.Choices.Add(choiceA22yes);
			TopicDataAccess.Choices.Add(choiceA22no);

			choiceA22no.FollowUpTopics.Add(TopicCurrentActivity);

			TopicCurrentActivity.Choices.Add(choiceCost);
			TopicCurrentActivity.Choices.Add(choicePracticeSize);
			TopicCurrentActivity.Choices.Add(choiceComplexity);
			TopicCurrentActivity.Choices.Add(choiceAlternate);

			choiceAlternate.FollowUpTopics.Add(TopicAlternate);

			return TopicDataAccess;
		}

		/// <summary>
		/// Yes/No with no follow-ups; GeneralCategory also sets the organization topic as its
		/// ParentTopic.
		/// </summary>
		static Topic RecordKeeping()
		{
			var TopicRecord = new Topic();
			TopicRecord.Name = "Record Keeping";
			TopicRecord.Instructions = "A38 - §164.308(a)(5)(i) Standard Does your practice keep records that detail when each workforce member satisfactorily completed periodic training?";
			TopicRecord.Style = SurveyHelper.TopicStyle.MultipleChoice;
			TopicRecord.Id = "g8";
			var choiceRecordYes = new Choice();
			choiceRecordYes.Label = "Yes";
			var choiceRecordNo = new Choice();
			choiceRecordNo.Label = "No";

			TopicRecord.Choices.Add(choiceRecordYes);
			TopicRecord.Choices.Add(choiceRecordNo);

			return TopicRecord;
		}

		/// <summary>
		/// Returns not g9 itself but a newly built organization-type topic, with g9 added after the
		/// EMR topic to the follow-ups of its "Business Associate" choice. The label match is
		/// exact, so renaming that choice in OrganizationClassified would leave g9 unattached.
		/// Calling OrganizationClassified again also adds two more entries to uniqueIdString.
		/// </summary>
		static Topic TestQuestion()
		{
			var TopicRecord = new Topic();
			TopicRecord.Name = "If Question 1 is something";
			TopicRecord.Instructions = "Look into this if it works";
			TopicRecord.Style = SurveyHelper.TopicStyle.MultipleChoice;
			TopicRecord.Id = "g9";
			var choiceRecordYes = new Choice();
			choiceRecordYes.Label = "Yes";
			var choiceRecordNo = new Choice();
			choiceRecordNo.Label = "No";

			TopicRecord.Choices.Add(choiceRecordYes);
			TopicRecord.Choices.Add(choiceRecordNo);

			var firstTopic = OrganizationClassified();
			foreach (var choice in firstTopic.Choices)
				if (choice.Label == "Business Associate")
					choice.FollowUpTopics.Add(TopicRecord);

			return firstTopic;
		}

		#endregion

		#region Categories

		/// <summary>
		/// Assembles the single "General" category: each factory's topic is flagged IsMandatory and
		/// added in the order below. The TestQuestion result is added last and is not marked
		/// mandatory here, so the category holds two organization-type topics. The category is
		/// attached to the survey passed in and also returned.
		/// </summary>
		private static Category GeneralCategory(Survey.Model.Survey survey)
		{
			var category  =   new Category       { Name = "General", Id = "G", Enabled = true };
			category.Instructions = "";
			var TopicOrganisation = OrganizationClassified();
			TopicOrganisation.IsMandatory = true;
			var organisation = TopicOrganisation.Response;
			category.Topics.Add(TopicOrganisation);
			var TopicPracticesize = PracticeSize();
			TopicPracticesize.IsMandatory = true;
			category.Topics.Add(TopicPracticesize);
			var TopicPolicy = PolicyDocumented();
			TopicPolicy.IsMandatory = true;
			category.Topics.Add(TopicPolicy);
			var TopicAwareness = SecurityAwareness();
			TopicAwareness.IsMandatory = true;
			category.Topics.Add(TopicAwareness);
			var TopicSecurityoff1 = SecurityOfficer1();
			TopicSecurityoff1.IsMandatory = true;
			category.Topics.Add(TopicSecurityoff1);
			var TopicSecurityoff2 = SecurityOfficer2();
			TopicSecurityoff2.IsMandatory = true;
			category.Topics.Add(TopicSecurityoff2);
			var TopicSecurityoff3 = SecurityOfficer3();
			TopicSecurityoff3.IsMandatory = true;
			category.Topics.Add(TopicSecurityoff3);
			var TopicDataAccess = RolesAndJobDuties();
			TopicDataAccess.IsMandatory = true;
			category.Topics.Add(TopicDataAccess);
			var TopicRecord = RecordKeeping();
			TopicRecord.IsMandatory = true;
			// Links record keeping to the organization topic built at the top of this method, not
			// the one built inside TestQuestion.
			TopicRecord.ParentTopic = TopicOrganisation;
			category.Topics.Add(TopicRecord);
			var testQuestion = TestQuestion();
			category.Topics.Add(testQuestion);

			survey.Categories.Add(category);
			return category;
		}
		#endregion

		/// <summary>
		/// Entry point: sets the title, form type and HIPAA module, lets GeneralCategory attach its
		/// category, then sets the sort order and fills section numbers.
		/// </summary>
		public static Survey.Model.Survey Generate()
		{
			var survey = new Survey.Model.Survey();
			survey.Name = HipaaConstants.TITLE_SRA;
			survey.Instructions = "";
			survey.FormType = Survey.Model.Survey.InFormType.Mixed;
			survey.Module = Survey.Model.Survey.InFormModule.HIPAA;
			GeneralCategory(survey);
			survey.SortOrder = 4000;
			// Runs after the category is attached, so the helper works on the complete set of
			// topics.
			survey.PopulateCategoryTopicSectionNumbersIfNotFilled();
			return survey;
		}
	}
}
