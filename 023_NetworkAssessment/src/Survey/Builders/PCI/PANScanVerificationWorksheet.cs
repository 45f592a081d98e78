/*
 * Builds the PAN scan verification worksheet from the assessment database: one category per
 * computer with stored PAN file matches, one yes/no topic per file, and that file's card numbers
 * in the topic note. Three nested queries read computers, then their files, then each file's card
 * entries. Each topic starts preselected on its first choice, and topics and categories are sorted
 * by name before the shared finishing steps run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey.Util;

namespace NetworkAssessment.Survey.Builders.PCI
{
	public static class PANScanVerificationWorksheet
	{
		public static Model.Survey Generate(List<Model.Survey> surveys, AssessmentData ad)
		{
			Model.Survey survey = new Model.Survey();
			survey.Module = Model.Survey.InFormModule.PCI;
			survey.Name = PciConstants.TITLE_PANSCANVERIFICATIONWORKSHEET;
			survey.Instructions = "The following files containing potential Primary Account Numbers (PAN) were discovered during the deep scan. The assumption is that the sequence number is a PAN if it matches specific rules governing the pattern. This worksheet allows verification and identification of false positives.";
			survey.FormType = Model.Survey.InFormType.Mixed;

			DataTable computerDt = new DataTable();
			// The join with distinct lists each computer that has at least one panFiles row
			// exactly once.
			string sql = "select distinct b.id, b.name, b.ipAddresses from panFiles as a join computers as b on (a.computerId = b.id) order by b.name";
			ad.db.GetDataTable(sql, ref computerDt);
			foreach ( DataRow computer in computerDt.Rows)
			{
				int computerId = SqliteHelper.GetIntFromDataRow(computer, "id");
				DataTable filesDt = new DataTable();
				sql = "select id, filename from panFiles where computerId = " + computerId + " and filename not like '<%' order by filename"; // don't show memory information
				ad.db.GetDataTable(sql, ref filesDt);
				// A computer whose only files start with '<' gets no category, so no empty
				// category reaches the survey.
				if (filesDt.Rows.Count < 1) continue; // just a bunch of memory matches
				string computerName = SqliteHelper.GetStringFromDataRow(computer, "name");
				string ipstring = SqliteHelper.GetStringFromDataRow(computer, "ipAddresses");
				string displayIp = AssessmentData.GetOnlyIpV4Addresses(ipstring);
				string displayName = computerName;
				// The display name goes only into topic tags. A computer named host with IPv4 text
				// x becomes "host (x)", and with no IPv4 text it stays the bare name.
				if (displayIp != "") displayName += " (" + displayIp + ")";

				// isn't created earlier b/c if no files it would not have a topic
				Category computerCategory = new Category() { Enabled = true, Name = computerName, Id = computerId.ToString() };
				computerCategory.Instructions = "";
				foreach ( DataRow file in filesDt.Rows)
				{
					int panFileId = SqliteHelper.GetIntFromDataRow(file, "id");
					string filename = SqliteHelper.GetStringFromDataRow(file, "filename");

					DataTable cardDt = new DataTable();
					// Card numbers are fetched per file using both computerId and panFileId, so
					// each note lists only that file's matches.
					sql = "select cardnumber from panEntries where computerId = " + computerId + " and panFileId = " + panFileId;
					ad.db.GetDataTable(sql, ref cardDt);
					List<string> cards = new List<string>();
					foreach(DataRow card in cardDt.Rows)
					{
						string cardnumber = SqliteHelper.GetStringFromDataRow(card, "cardnumber");
						cards.Add(cardnumber);
					}
					// Build list of Topics/YesNoMaybes in this Category
					Topic topic = computerCategory.AddYesNoTopic(filename,"FILEPATH","Does the file contain Primary Account Numbers?", new List<string>() { computerId.ToString(), panFileId.ToString(), displayName, filename });
					topic.Note = string.Join(Environment.NewLine, cards.ToArray());
					// Selecting the first choice, storing it as SelectedChoice and copying its
					// label into Response together preanswer the topic.
					topic.Choices[0].Selected = true;
					topic.SelectedChoice = topic.Choices[0];
					topic.Response = topic.Choices[0].Label;
				}
				// Sort alphabetically
				computerCategory.Topics = computerCategory.Topics.OrderBy(o => o.Name).ToList();

				survey.Categories.Add(computerCategory); // Add the category to the new survey
			}

			// Sort alphabetically by name
			survey.Categories = survey.Categories.OrderBy(o => o.Name).ToList();

			// 5010 is the highest sort order among the PCI worksheets shown, placing this one
			// last.
			survey.SortOrder = 5010; // Hardcoded

			survey.EnsureSurveyNotEmpty();
			survey.SetAllTopicsMandatory();
			survey.PopulateCategoryTopicSectionNumbersIfNotFilled();

			return survey;

		}

	}
}
