using System;
using System.Collections.Generic;
using System.Linq;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;

namespace NetworkAssessment.Survey.Builders.PCI
{
	/// <summary>
	/// Builds the deep scan selection worksheet by copying the category and topic layout of the
	/// Cardholder Data Environment worksheet, one yes/no per system.
	/// </summary>
	public static class DetailedScanSelectionWorksheetBuilder
	{
		// Given completed surveys create the next phase - detailed device scan selection

		//
		// Figure out which machines should be deep scanned
		//
		public static Model.Survey Generate(List<Model.Survey> surveys)
		{
			var survey = new Model.Survey();
			survey.Module = Model.Survey.InFormModule.PCI;

			var srcSurvey = surveys.GetFirstSurveyWithTitle(PciConstants.TITLE_CARDHOLDERDATAENVIRONMENT); // This is the survey to copy most information from

			// Returns null rather than an empty survey when no CDE worksheet exists, so callers
			// must check for null.
			if (null == srcSurvey) return null; // If no source worksheet was filled out we can't do anything

			//---------------------
			// Build some constant values that are in every deep scan selection worksheet
			survey.Name = PciConstants.TITLE_DETAILEDSCANSELECTION;
			survey.Instructions = "You must select at least one system for a deep scan to complete the PCI assessment";
			survey.FormType = Model.Survey.InFormType.Mixed;

			// Take the category and topic layout from the CDE worksheet and copy it into a new survey
			foreach (Category category in srcSurvey.Categories)
			{
				Category destCategory = new Category() { Enabled = true, Name = category.Name, Id = category.Id };

				// Build list of Topics/YesNoMaybes in this Category
				foreach (Topic topic in category.Topics)
				{
                    // add topic a sampling client yes/no
                    Topic depTopic = destCategory.AddYesNoTopic(topic.Name,
													   "DETAILSCAN_1000",
													   "Include this system in the sample set for a deep scan?",
													   topic.Tags);
				    depTopic.Note = "Part of CDE: ";

				    // Only a case-insensitive "YES" on the CDE topic counts as in scope; empty,
				    // null or any other answer becomes "No".
				    if (!string.IsNullOrEmpty(topic.Response) && topic.Response.ToUpper() == "YES")
				    {
				        // Systems in the CDE are pre-selected for the deep scan and marked in the
				        // name, so at least one selection is likely when a CDE exists.
				        depTopic.Name += " (CDE)";
				        depTopic.Note += "Yes";
				        depTopic.Response = "Yes";
                    }
				    else
				    {
				        depTopic.Note += "No";
				        depTopic.Response = "No";
				    }

				    depTopic.Note += Environment.NewLine;

                    
					// copy the note from whatever category user included the system in earlier
                    depTopic.Note += topic.Note;

                }

				// This exact, case-sensitive category name is the only one sorted by IP; any other
				// spelling falls through to the name sort below.
				if (destCategory.Name.Equals("Non-domain Devices"))
				{
					// TOPICs need to be sorted. Since we prepend the IP to the host name these should be alphabetical by IP default
					destCategory.Topics = destCategory.Topics.SortTopicsByIp();
				}

				// Sort alphabetically if topics aren't already sorted by IP for Non-Domain devices
				if (!(destCategory.Name.Equals("Non-domain Devices"))) destCategory.Topics = destCategory.Topics.OrderBy(o => o.Name).ToList();

				survey.Categories.Add(destCategory); // Add the category to the new survey
			}

			// Sort alphabetically by name
			survey.Categories = survey.Categories.OrderBy(o => o.Name).ToList();

			// SortOrder places this worksheet between the other PCI worksheets (5001 to 5010).
			survey.SortOrder = 5005; // Hardcoded

			survey.EnsureSurveyNotEmpty();
			survey.SetAllTopicsMandatory();
			survey.PopulateCategoryTopicSectionNumbersIfNotFilled();

			return survey;

		}

	}
}
