/*
 * Builds the GDPR personal data validation survey. It has one category per domain, one table topic
 * per computer with findings, and one row per file or sensitive-data setting, each row with a
 * Verified choice that defaults to Yes. Generate walks the domains from AssessmentData and passes
 * each domain that has computers to AddComputerDomainCategory. That method queries GDPR, PII and
 * sensitive data for each computer, caps and groups the results, and adds the category only if
 * some table got rows. Redact masks GDPR personal data before it is shown.
 */
using NetworkAssessment.SQLite.Data;
using NetworkDetectiveHelper.FileScanner;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NetworkAssessment.Survey.Builders.GDPR
{
	public class PdValidationWorksheetBuilder
	{
		/// <summary>
		/// Localization category key passed to every NationalizationString call;
		/// AddComputerDomainCategory has a local named category, so it refers to this one by its
		/// qualified name.
		/// </summary>
		private const string category = "GDPR Personal Data Validation Worksheet";
		static public Survey.Model.Survey Generate(AssessmentData ad)
		{
			var survey = new NetworkAssessment.Survey.Model.Survey();
			survey.Name = GdprConstants.TITLE_PDVALIDATIONWORKSHEET;
			survey.NameLocalized = InformInternationalization.NationalizationString(category, "S1", "Personal Data Validation Worksheet");
			survey.Instructions = "";
			survey.FormType = NetworkAssessment.Survey.Model.Survey.InFormType.Mixed;
			survey.Module = NetworkAssessment.Survey.Model.Survey.InFormModule.GDPR;

			// An exception from any query ends the domain loop, but categories already added stay
			// and the steps below still run on the partial survey.
			try
			{
				if (ad != null)
				{
					var domains = ad.GetDomains();
					// Adds an entry with id -1 to the list GetDomains returned, so that id is also
					// queried and any computers it returns land in a category named "No Domain".
					domains.Add(new SqlDomain() { id = -1, Name = "No Domain" });
					foreach (var domain in domains)
					{
						var computers = ad.GetComputerDetailsByDomain(domain.id);
						if (computers != null && computers.Count > 0)
						{
							AddComputerDomainCategory(survey, computers, domain, ad);
						}
					}
				}
			}
			catch (Exception) { }

			// Runs after all categories are added, so every generated topic is marked mandatory
			// before section numbers are filled in.
			SurveyHelper.SetAllTopicsMandatory(survey, true);
			survey.PopulateCategoryTopicSectionNumbersIfNotFilled();

			return survey;
		}

		/// <summary>
		/// Add each computer to a category based on its domain
		/// </summary>
		/// <param name="survey"></param>
		/// <param name="computers"></param>
		/// <param name="domain"></param>
		/// <param name="ad"></param>
		static private void AddComputerDomainCategory(Survey.Model.Survey survey, List<Computer> computers, SqlDomain domain, AssessmentData ad)
		{
			var addCat = false;
			var category = new Model.Category() { Name = domain.Name, Id = "PD_VALIDATION_" + domain.name, Enabled = true };
			var choiceYesLocalized = InformInternationalization.NationalizationString(PdValidationWorksheetBuilder.category, "S10", "Yes");
			// Removes duplicate computers by Id, keeping the first, so a computer listed twice
			// gets only one topic.
			var computersDict = new Dictionary<int, Computer>();
			foreach (var computer in computers)
			{
				if (!computersDict.ContainsKey(computer.Id))
				{
					computersDict.Add(computer.Id, computer);
				}
			}

			// Always points at the table of the topic just created; rows below are added through
			// it.
			InformTable table = null;
			// GDPR items are fetched once per domain, then filtered per computer; entries whose
			// path is "<scan ran>" are not findings and are dropped.
			var allGdprItems = ad.GetGdprDataItemsForDomain(domain.id);
			foreach (var computerData in computersDict)
			{
				var sensitiveData = ad.GetSensitiveDataForComputerId(computerData.Key);
				var piiData = ad.GetPiiFilesItemsForComputer(computerData.Key);
				var gdprData = allGdprItems.Where(x => x.ComputerId == computerData.Key && x.FilePath != "<scan ran>").ToList();

				// Limit to first 100 records for each data set
				if (piiData != null && piiData.Count > 100)
				{
					piiData = piiData.Take(100).ToList();
				}
				if (gdprData != null && gdprData.Count > 100)
				{
					gdprData = gdprData.Take(100).ToList();
				}
				if (sensitiveData != null && sensitiveData.Count > 100)
				{
					var newSensitiveData = sensitiveData.Take(100).ToDictionary(x => x.Key, x => x.Value);
					sensitiveData.Clear();
					sensitiveData = new SortedDictionary<string, SortedDictionary<string, List<string>>>(newSensitiveData);
				}

				// A topic is only created when at least one of the three sets has entries, which
				// is also what makes the category worth adding.
				if (gdprData.Count > 0 || piiData.Count > 0 || sensitiveData.Count > 0)
				{
					addCat = true;
					var computer = computerData.Value;
					var computerName = computer.Name;
					if (!string.IsNullOrEmpty(ad.GetV4IpFromComputer(computer.Name)))
					{
						computerName = $"{computer.Name} ({ad.GetV4IpFromComputer(computer.Name)})";
					}
					var topic = new Model.Topic() { Style = SurveyHelper.TopicStyle.Table, Id = "PD_VALIDATION_TABLE_" + domain.name + "_" + computer.Name, Name = computerName };
					topic.Instructions = "Verify that all the results of the personal data scan are valid.  Mark any false positives by changing the verified selection to \"No\".";
					topic.InstructionsLocalized = InformInternationalization.NationalizationString(PdValidationWorksheetBuilder.category, "S2", "Verify that all the results of the personal data scan are valid. Mark any false positives by changing the verified selection to \"No\".");
					topic.Table = new InformTable();
					topic.Table.Columns = new List<Model.InformTableColumn>();
					// The first five columns are read-only and flagged IsKey; only the Verified
					// column is editable, and its localized choices S10 and S11 match "Yes" and
					// "No" by position.
					topic.Table.Columns.Add(new InformTableColumn() { ColumnStyle = SurveyHelper.ColumnStyle.ReadOnly, Header = "File Path", IsKey = true, HeaderLocalized = InformInternationalization.NationalizationString(PdValidationWorksheetBuilder.category, "S4", "File Path") });
					topic.Table.Columns.Add(new InformTableColumn() { ColumnStyle = SurveyHelper.ColumnStyle.ReadOnly, Header = "File Position", IsKey = true, HeaderLocalized = InformInternationalization.NationalizationString(PdValidationWorksheetBuilder.category, "S5", "File Position") });
					topic.Table.Columns.Add(new InformTableColumn() { ColumnStyle = SurveyHelper.ColumnStyle.ReadOnly, Header = "Type", IsKey = true, HeaderLocalized = InformInternationalization.NationalizationString(PdValidationWorksheetBuilder.category, "S6", "Type") });
					topic.Table.Columns.Add(new InformTableColumn() { ColumnStyle = SurveyHelper.ColumnStyle.ReadOnly, Header = "Trigger Term", IsKey = true, HeaderLocalized = InformInternationalization.NationalizationString(PdValidationWorksheetBuilder.category, "S7", "Trigger Term") });
					topic.Table.Columns.Add(new InformTableColumn() { ColumnStyle = SurveyHelper.ColumnStyle.ReadOnly, Header = "Personal Data", IsKey = true, HeaderLocalized = InformInternationalization.NationalizationString(PdValidationWorksheetBuilder.category, "S8", "Personal Data") });
					topic.Table.Columns.Add(new InformTableColumn() { ColumnStyle = SurveyHelper.ColumnStyle.MultipleChoice, Header = "Verified", HeaderLocalized = InformInternationalization.NationalizationString(PdValidationWorksheetBuilder.category, "S9", "Verified"), Choices = new List<string>() { "Yes", "No" }, Defaultvalue = "Yes", ChoicesLocalized = InformInternationalization.NationalizationList(PdValidationWorksheetBuilder.category, new List<string>() { "S10", "S11" }, new List<string>() { "Yes", "No" }) });
					topic.Table.Rows = new List<Model.InformTableRow>();
					table = topic.Table;
					category.Topics.Add(topic);

					// Groups GDPR items by file path in order of first appearance, keeping at most
					// 10 items per file; e.g. 15 hits in one file give one row listing the first
					// 10.
					var gdprRollup = new Dictionary<string, List<GdprDataItem>>();
					foreach (var gdpr in gdprData)
					{
						if (!gdprRollup.Keys.Contains(gdpr.FilePath))
						{
							var innerGdpr = gdprData.Where(x => x.FilePath == gdpr.FilePath).Take(10).ToList();
							gdprRollup.Add(gdpr.FilePath, innerGdpr);
						}
					}

					var piiRollup = new Dictionary<string, List<PiiDataItem>>();
					foreach (var pii in piiData)
					{
						if (!piiRollup.Keys.Contains(pii.FileName))
						{
							var innerPii = piiData.Where(x => x.FileName == pii.FileName).Take(10).ToList();
							piiRollup.Add(pii.FileName, innerPii);
						}
					}

					foreach (var gdpr in gdprRollup)
                    {
						var positions = "";
						var types = "";
						var triggerTerms = "";
						var personalDatas = "";

						foreach (var item in gdpr.Value)
						{
							// Positions get a newline before each entry while the other columns
							// get one after, so two items give "\n12\n40" against "SSN\nSSN\n".
							positions += Environment.NewLine + item.FilePosition;
							// For Italy, an empty trigger term is replaced by the personal data
							// value when working out the type; other countries always pass the
							// trigger term.
							if (item.Country.ToLower() == "italy")
								types += FileScannerHelper.GetFileScanType(item.Country, item.TriggerTerm == "" ? item.PersonalData : item.TriggerTerm) + Environment.NewLine;
							else
								types += FileScannerHelper.GetFileScanType(item.Country, item.TriggerTerm) + Environment.NewLine;
							triggerTerms += item.TriggerTerm + Environment.NewLine;
							personalDatas += Redact(item.PersonalData) + Environment.NewLine;
						}

						var row = new InformTableRow();
						row.Cells.Add(new InformTableCell() { Value = gdpr.Key });
						row.Cells.Add(new InformTableCell() { Value = positions });
						row.Cells.Add(new InformTableCell() { Value = types });
						row.Cells.Add(new InformTableCell() { Value = triggerTerms });
						row.Cells.Add(new InformTableCell() { Value = personalDatas });
						// Preset to Yes with the localized S10 text, matching the column default.
						row.Cells.Add(new InformTableCell() { Value = "Yes", ValueLocalized = choiceYesLocalized });
						table.Rows.Add(row);
					}

					// PII rows have no position or trigger term, so those cells stay empty; their
					// values are written without Redact.
					foreach (var pii in piiRollup)
					{
						var types = "";
						var personalDatas = "";

						foreach (var item in pii.Value)
						{
							types += item.PiiType + Environment.NewLine;
							personalDatas += item.Pii + Environment.NewLine;
						}

						var row = new InformTableRow();
						row.Cells.Add(new InformTableCell() { Value = pii.Key });
						row.Cells.Add(new InformTableCell() { Value = "" });
						row.Cells.Add(new InformTableCell() { Value = types });
						row.Cells.Add(new InformTableCell() { Value = "" });
						row.Cells.Add(new InformTableCell() { Value = personalDatas });
						row.Cells.Add(new InformTableCell() { Value = "Yes", ValueLocalized = choiceYesLocalized });
						table.Rows.Add(row);
					}

					//Display secure settings 
					foreach (var computerElement in sensitiveData)
					{
						foreach (var settingElement in computerElement.Value)
						{
							var title = settingElement.Key;
							var values = "";
							foreach (var value in settingElement.Value)
							{
								values += value + Environment.NewLine;
							}
							var row = new InformTableRow();
							row.Cells.Add(new InformTableCell() { Value = computerElement.Key });
							row.Cells.Add(new InformTableCell() { Value = "" });
							row.Cells.Add(new InformTableCell() { Value = title });
							row.Cells.Add(new InformTableCell() { Value = "" });
							row.Cells.Add(new InformTableCell() { Value = values });
							row.Cells.Add(new InformTableCell() { Value = "Yes", ValueLocalized = choiceYesLocalized });
							table.Rows.Add(row);
						}
					}
				}
			}

			// Domains whose computers produced no topic add nothing to the survey.
			if (addCat)
			{
				survey.Categories.Add(category);
			}
		}
        /// <summary>
        /// Returns an empty string for null and strings of two characters or fewer unchanged;
        /// longer values keep the first two characters and mask the rest to the same length, e.g.
        /// "123456789" becomes "12*******".
        /// </summary>
        private static string Redact(string personalData)
        {
            string prefix = personalData;

            if (personalData == null) return string.Empty;

            if (prefix.Length > 2)
            {
                prefix = personalData.Substring(0, 2);
				prefix = prefix.PadRight(personalData.Length, '*');
            }

            return prefix;
        }
    }
}
