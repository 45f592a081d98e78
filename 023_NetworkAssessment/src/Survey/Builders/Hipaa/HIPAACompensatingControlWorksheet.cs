/*
 * Builds the HIPAA compensating control worksheet, in which each detected HIPAA issue can be
 * confirmed as valid, marked a false positive, or marked mitigated by a compensating control.
 * Generate prepares the assessment data's service detection list, gathers issue details through
 * HIPAAIssueUtil, and hands them to SetCategoriesSEW. SetCategoriesSEW turns each issue into its
 * own numbered category holding one topic, which defaults to "Valid". When an issue carries
 * additional information runs, some of those runs become individual review sub-topics under a
 * "Review Individual Entries" choice. Every failure inside Generate surfaces as one generic
 * exception.
 */
using NetworkAssessment.Openvas;
using NetworkAssessment.Reports.HIPAAComplianceReports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Model.Hipaa;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.Util;
using System;
using System.Collections.Generic;

namespace NetworkAssessment.Survey.Builders.Hipaa
{
	using Survey = NetworkAssessment.Survey.Model.Survey;

	public class HIPAACompensatingControlWorksheet
	{
		/// <summary>
		/// BuildDetectByServiceList runs first, ahead of issue gathering, and the same
		/// savedServices array is also passed to GetIssueDetails.
		/// </summary>
		public static Survey Generate(AssessmentData assessmentData, SecurityAssessment securityAssessment, List<WifiScan> wifiScans, List<Survey> surveys, OpenVasBuilder openVasScan, string[] savedServices)
		{
			try
			{
				var survey = new Survey();

				assessmentData.BuildDetectByServiceList(savedServices);

				survey.Name = HipaaConstants.TITLE_HIPAA_CCW;
				survey.Instructions = "";
				survey.FormType = Survey.InFormType.Mixed;
				survey.Module = Survey.InFormModule.HIPAA;

				List<IssueDetail> HIPAAIssues = HIPAAIssueUtil.GetIssueDetails(assessmentData, securityAssessment, wifiScans, null, surveys, null, openVasScan, savedServices, false);
				SetCategoriesSEW(HIPAAIssues, ref survey);

				return survey;
			}
			//if any of the SQLite retrievals encounter a null item, that means the necessary worksheets were not completed
			catch (Exception)
			{
				// The original exception is discarded, so any failure in building the issues or
				// categories produces this same message.
				throw new Exception("Not all necessary surveys are available.");
			}
		}

		///<summary>
		/// Description: Takes the SEW survey and a list of HIPAAIssues and places the HIPAAIssues into the proper categories
		///					within the Survey Element Wrapper it was provided.
		/// 
		/// NOTE:   This is based on the example "HIPAA Compensating Control Worksheet (Main_by_CFR)_From_Pilot_V1.2.docx", 
		///			which describes the Catagories/Sections and topics in the worksheet.
		///			If that example gets updated this code will need to be updated as well if it causes changes to the
		///			Struture of the worksheet.
		/// 
		/// IssueCFR format example: "164.310 (b) General Requirements"
		/// IssueId format example: "017.0"
		/// 
		/// </summary>
		public static void SetCategoriesSEW(List<IssueDetail> HIPAAIssues, ref Survey sew)
		{
			List<Category> cats = new List<Category>();
			// One-based counter that gives each issue's category its section number. For example,
			// the third issue gets category "3", topic "3.1" and mitigation follow-up "3.1.1".
			var sectionCount = 1;
			foreach (var issue in HIPAAIssues)
			{
				var currCat = new Category
				{
					Name = issue.Title,
					Id = issue.IssueCodeId,
					Enabled = true
				};
				SetCategoryInstructions(ref currCat, issue);
				currCat.SectionNumber = sectionCount.ToString();

				var topic = new Topic();
				topic.Name = issue.Title;
				topic.Instructions = "Please confirm that the issue is either valid(default), a false positive, or mitigated through a compensating control.";
				topic.IsMandatory = false;
				topic.Style = SurveyHelper.TopicStyle.MultipleChoice;
				// The issue code is used as both the tag and the id, which links answers back to
				// the issue.
				topic.Tags.Add(issue.IssueCodeId);
				topic.SectionNumber = currCat.SectionNumber + ".1";
				topic.Id = issue.IssueCodeId;

				var validOption = new Choice();
				validOption.Label = "Valid";
				validOption.Selected = true;

				var falsePositive = new Choice();
				falsePositive.Label = "False Positive";

				var reviewOptions = new Choice();
				reviewOptions.Label = "Review Individual Entries";

				var mitigateOption = new Choice();
				mitigateOption.Label = "Mitigated through Compensating Control";
				var mitigateFollowUpTopic = new Topic();
				mitigateFollowUpTopic.Name = "Enter Compensating Control";
				mitigateFollowUpTopic.IsMandatory = false;
				mitigateFollowUpTopic.Style = SurveyHelper.TopicStyle.FreeForm;
				// The follow-up id joins the issue code, the issue title and a fixed suffix with
				// "~~". That keeps it distinct from the review entries' ids, which end in
				// "~~reviewFollowUpTopic" or "~~reviewMitigateFollowUpTopic".
				mitigateFollowUpTopic.Id = issue.IssueCodeId + "~~" + issue.Title + "~~mitigateFollowUpTopic";
				mitigateFollowUpTopic.Instructions = "";
				mitigateFollowUpTopic.SectionNumber = topic.SectionNumber + ".1";
				mitigateOption.FollowUpTopics.Add(mitigateFollowUpTopic);


				//check if there is additional information and each line of it
				var state = 0;
				// Shared by all review entries of one issue, so they are numbered "<topic>.1",
				// "<topic>.2" and so on, in order of appearance.
				int topMulti = 1;
				if (issue.AdditionalInformationRuns != null && issue.AdditionalInformationRuns.Count > 0)
				{
					foreach (var line in issue.AdditionalInformationRuns)
					{
						//don't add affected resource and the empty line
						if (state == 1)
						{
							Independentsoft.Office.Word.Run hyperlink = line;
							var reviewTextToSet = "";
							// Every Text element inside the chosen run becomes its own review
							// topic. Non-text elements and Text elements with a null Value produce
							// nothing.
							foreach (var content in hyperlink.GetContentElements())
							{
								string s = content.GetType().ToString();
								if (content is Independentsoft.Office.Word.Text)
								{
									Independentsoft.Office.Word.Text text = (Independentsoft.Office.Word.Text)content;
									if (text.Value == null)
										continue;
									reviewTextToSet = text.Value;

									var itemReview = new Topic();
									itemReview.Name = reviewTextToSet;
									itemReview.IsMandatory = false;
									itemReview.Style = SurveyHelper.TopicStyle.MultipleChoice;
									// The entry's text is part of its id, so two entries with the
									// same text under one issue get the same id.
									itemReview.Id = issue.IssueCodeId + "~~" + reviewTextToSet + "~~reviewFollowUpTopic";
									itemReview.Instructions = "";
									itemReview.SectionNumber = topic.SectionNumber + "." + (topMulti++);

									//this is the valid for the control itself
									var reviewValid = new Choice();
									reviewValid.Label = "Valid";
									reviewValid.Selected = true;

									//this is the mitigated for the control itself
									var reviewMitigate = new Choice();
									reviewMitigate.Label = "Mitigated through Compensating Control";
									//this is the false positive for the control itself
									var reviewFalsePositive = new Choice();
									reviewFalsePositive.Label = "False Positive";

									var reviewMitigateFollowUpTopic = new Topic();
									reviewMitigateFollowUpTopic.Name = "Enter Compensating Control";
									reviewMitigateFollowUpTopic.IsMandatory = false;
									reviewMitigateFollowUpTopic.Style = SurveyHelper.TopicStyle.FreeForm;
									reviewMitigateFollowUpTopic.Id = issue.IssueCodeId + "~~" + reviewTextToSet + "~~reviewMitigateFollowUpTopic";
									reviewMitigateFollowUpTopic.Instructions = "";
									reviewMitigateFollowUpTopic.SectionNumber = itemReview.SectionNumber + ".1";
									reviewMitigate.FollowUpTopics.Add(reviewMitigateFollowUpTopic);

									itemReview.Choices.Add(reviewValid);
									itemReview.Choices.Add(reviewFalsePositive);
									itemReview.Choices.Add(reviewMitigate);

									// Each review entry starts answered as "Valid", mirroring the
									// default of the main topic.
									itemReview.SelectedChoice = reviewValid;
									itemReview.Response = itemReview.SelectedChoice.Label;
									reviewOptions.FollowUpTopics.Add(itemReview);

								}

							}

							state++;
						}
						else if (state == 2)
						{
							state = 0;
						}
						else
							state++;
					}
					// The review choice is added whenever the runs list is non-empty, even if no
					// run produced a review topic. The choice order is then Mitigated, Review,
					// Valid, False Positive, and without runs it is Mitigated, Valid, False
					// Positive.
					topic.Choices.Add(mitigateOption);
					topic.Choices.Add(reviewOptions);
				}
				else
				{
					topic.Choices.Add(mitigateOption);
				}

				topic.Choices.Add(validOption);

				// The main topic starts answered "Valid", and Response is set to the label so it
				// matches the selected choice.
				topic.SelectedChoice = validOption;
				topic.Response = topic.SelectedChoice.Label;

				topic.Choices.Add(falsePositive);

				currCat.Topics.Add(topic);
				sectionCount++;
				// The category always holds the single topic built above, so the topic-count check
				// in AddCategory always passes here.
				AddCategory(sew, currCat);

			}

		}

		/// <summary>
		/// Sets the category instructions from the issue text, prefixed with the CFR reference when
		/// one exists. The CFR is cut at its first ':'. "164.310 (b): text" becomes "HIPAA
		/// Requirement: 164.310 (b) - &lt;issue&gt;", while a CFR without ':' is used whole.
		/// </summary>
		public static void SetCategoryInstructions(ref Category category, IssueDetail issue)
		{
			if (!string.IsNullOrEmpty(issue.Cfr))
			{
				String[] idParts = issue.Cfr.Split(':');
				String cfrOnly = idParts[0];
				category.Instructions = "HIPAA Requirement: " + cfrOnly + " - " + issue.Issue;
			}
			else
			{
				category.Instructions = issue.Issue;
			}
		}

		/// <summary>
		/// Categories without topics are not added to the survey.
		/// </summary>
		private static void AddCategory(Survey survey, Category category)
		{
			if (category.Topics.Count > 0)
			{
				survey.Categories.Add(category);
			}
		}

		private static void AddCategorySEW(Survey survey, Category category)
		{
			if (category.Topics.Count > 0)
			{
				var temp_cat = new Category
				{
					Name = category.Name,
					Id = category.Id,
					Enabled = true
				};
				temp_cat.Instructions = category.Instructions;
				temp_cat.SectionNumber = category.SectionNumber;

				var temp_topic = new Topic();
				temp_topic.Name = category.Name;
				temp_topic.Instructions = "Please confirm that the issue is either valid(default), a false positive, or mitigated through a compensating control.";
				temp_topic.IsMandatory = false;
				temp_topic.Style = SurveyHelper.TopicStyle.MultipleChoice;

				var validOption = new Choice();
				validOption.Label = "Valid";
				validOption.Selected = true;

				var falsePositive = new Choice();
				falsePositive.Label = "False Positive";

				var reviewOptions = new Choice();
				reviewOptions.Label = "Review Individual Entries";

				var mitigateOption = new Choice();
				mitigateOption.Label = "Mitigated through Compensating Control";
				var temp_followup = new Topic();
				temp_followup.Name = "Enter Compensating Control";
				temp_followup.IsMandatory = false;
				temp_followup.Style = SurveyHelper.TopicStyle.FreeForm;
				mitigateOption.FollowUpTopics.Add(temp_followup);
			}
		}

	}
}
