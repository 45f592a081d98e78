/*
 * Builds a survey with one category of table topics for recording applications and how critical
 * they are. Generate creates the survey and calls AddApplicationInventoryCategory. That method
 * asks GetApplicationInventoryTopic for a read-only table of discovered applications and
 * GetAdditionalApplicationsTopic for an editable table where users add applications by hand. The
 * inventory topic queries AssessmentData once per domain for Windows, macOS and Linux
 * applications. It merges them by application name through AddAppToComputerDict, then emits one
 * row per name, sorted, with the computer list shortened by GetTruncatedComputersString. Cells in
 * each row are added in the same order as the columns from GetApplicationInventoryColumns.
 */
using System.Collections.Generic;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.SQLite.Data;
using System;
using System.Linq;
namespace NetworkAssessment.Survey.Builders.CM2
{
	public class ApplicationInventoryWorksheetBuilder
	{
		/// <summary>
		/// Serves as the lookup group for every localized string in this class, so changing it
		/// changes which translations are found.
		/// </summary>
		const string category = "NIST Application Inventory Worksheet";

		/// <summary>
		/// The category must be added before SetAllTopicsMandatory and the numbering pass so that
		/// both apply to its topics.
		/// </summary>
		public static Model.Survey Generate(AssessmentData ad)
		{
			Model.Survey survey = new Model.Survey();
			survey.Name = "Application Inventory Worksheet";
			survey.NameLocalized = InformInternationalization.NationalizationString(category, "S1", "Application Inventory");
			survey.Instructions = "";
			survey.FormType = Model.Survey.InFormType.Mixed;
			survey.Module = Model.Survey.InFormModule.General;
			AddApplicationInventoryCategory(survey, ad);
			SurveyHelper.SetAllTopicsMandatory(survey, true);
			survey.PopulateCategoryTopicSectionNumbersIfNotFilled();
			return survey;
		}

		/// <summary>
		/// Columns for the editable table, where users type the application name and counts as
		/// text; unlike the inventory table, Application is not marked as the key.
		/// </summary>
		public static List<InformTableColumn> GetAdditionalApplicationsColumns()
		{
			List<InformTableColumn> returnList = new List<InformTableColumn>();
			returnList.Add(new InformTableColumn()
			{
				Header = "Application",
				HeaderLocalized = InformInternationalization.NationalizationString(category, "S4", "Application"),
				ColumnStyle = SurveyHelper.ColumnStyle.Text,
				Defaultvalue = ""
			});
			returnList.Add(new InformTableColumn()
			{
				Header = "Number of Computers",
				HeaderLocalized = InformInternationalization.NationalizationString(category, "S5", "Number of Computers"),
				ColumnStyle = SurveyHelper.ColumnStyle.Text,
				Defaultvalue = "",
				IsKey = false
			});
			returnList.Add(new InformTableColumn()
			{
				Header = "List of Computers",
				HeaderLocalized = InformInternationalization.NationalizationString(category, "S6", "List of Computers"),
				ColumnStyle = SurveyHelper.ColumnStyle.Text,
				Defaultvalue = "",
				IsKey = false
			});
			// The localization keys pair with the English choices by position, so reordering one
			// list means reordering the other the same way.
			returnList.Add(new InformTableColumn()
			{
				Header = "Criticality",
				HeaderLocalized = InformInternationalization.NationalizationString(category, "S7", "Criticality"),
				ColumnStyle = SurveyHelper.ColumnStyle.MultipleChoice,
				Choices = new List<string>() { "Critical", "High", "Medium", "Low" },
				ChoicesLocalized = InformInternationalization.NationalizationList(category, new List<string>() { "S18", "S19", "S10", "S11" }, new List<string>() { "Critical", "High", "Medium", "Low" }),
				Defaultvalue = "Medium"
			});
			returnList.Add(new InformTableColumn()
			{
				Header = "Is Application Authorized?",
				HeaderLocalized = InformInternationalization.NationalizationString(category, "S25", "Is Application Authorized?"),
				ColumnStyle = SurveyHelper.ColumnStyle.MultipleChoice,
				Choices = new List<string>() { "Yes", "No" },
				Defaultvalue = "Yes",
				ChoicesLocalized = InformInternationalization.NationalizationList(category, new List<string>() { "S23", "S24" }, new List<string>() { "Yes", "No" })
			});
			return returnList;
		}

		/// <summary>
		/// The first three columns are read-only because they are filled from scan data; only
		/// Criticality and authorization are editable. Rows built in GetApplicationInventoryTopic
		/// add cells in exactly this column order, so the two must change together.
		/// </summary>
		public static List<InformTableColumn> GetApplicationInventoryColumns()
		{
			List<InformTableColumn> returnList = new List<InformTableColumn>();
			returnList.Add(new InformTableColumn()
			{
				Header = "Application",
				HeaderLocalized = InformInternationalization.NationalizationString(category, "S4", "Application"),
				ColumnStyle = SurveyHelper.ColumnStyle.ReadOnly,
				Defaultvalue = "",
				IsKey = true
			});
			returnList.Add(new InformTableColumn()
			{
				Header = "Number of Computers",
				HeaderLocalized = InformInternationalization.NationalizationString(category, "S5", "Number of Computers"),
				ColumnStyle = SurveyHelper.ColumnStyle.ReadOnly,
				Defaultvalue = "",
				IsKey = false
			});
			returnList.Add(new InformTableColumn()
			{
				Header = "List of Computers",
				HeaderLocalized = InformInternationalization.NationalizationString(category, "S6", "List of Computers"),
				ColumnStyle = SurveyHelper.ColumnStyle.ReadOnly,
				Defaultvalue = "",
				IsKey = false
			});
			returnList.Add(new InformTableColumn()
			{
				Header = "Criticality",
				HeaderLocalized = InformInternationalization.NationalizationString(category, "S7", "Criticality"),
				ColumnStyle = SurveyHelper.ColumnStyle.MultipleChoice,
				Choices = new List<string>() { "Critical", "High", "Medium", "Low" },
				ChoicesLocalized = InformInternationalization.NationalizationList(category, new List<string>() { "S18", "S19", "S10", "S11" }, new List<string>() { "Critical", "High", "Medium", "Low" }),
				Defaultvalue = "Medium"
			});
			returnList.Add(new InformTableColumn()
			{
				Header = "Is Application Authorized?",
				HeaderLocalized = InformInternationalization.NationalizationString(category, "S25", "Is Application Authorized?"),
				ColumnStyle = SurveyHelper.ColumnStyle.MultipleChoice,
				Choices = new List<string>() { "Yes", "No" },
				Defaultvalue = "Yes",
				ChoicesLocalized = InformInternationalization.NationalizationList(category, new List<string>() { "S23", "S24" }, new List<string>() { "Yes", "No" })
			});
			return returnList;
		}

		/// <summary>
		/// Table permissions allow adding rows and the topic starts with none.
		/// </summary>
		public static Topic GetAdditionalApplicationsTopic()
		{
			Topic t = new Topic()
			{
				Name = "Additional Applications",
				Id = "NIST_ADDITIONAL_APPLICATION_TABLE",
				Style = SurveyHelper.TopicStyle.Table
			};
			t.NameLocalized = InformInternationalization.NationalizationString(category, "S20", "Additional Applications");
			t.Instructions = "Document additional applications that could not be discovered during the scanning process and were added manually during the assessment process. For each application, specify the number of computers that the application is installed, list the computers, and criticality.";
			// The English instructions are passed as the fallback text for key S21.
			t.InstructionsLocalized = InformInternationalization.NationalizationString(category, "S21", t.Instructions);
			t.Table = new InformTable()
			{
				Permissions = SurveyHelper.TablePermissions.CanAddRows
			};
			t.Table.Columns = GetAdditionalApplicationsColumns();
			return t;
		}

		public static Topic GetApplicationInventoryTopic(AssessmentData ad)
		{
			// Maps an application name to the computers it was found on; an identical name from
			// different domains or operating systems ends up in one row.
			Dictionary<string, List<string>> applicationDictionary = new Dictionary<string, List<string>>();
			List<SqlDomain> domainList = ad.GetDomains();
			// Adds a pseudo-domain with id -1 to the list returned by GetDomains, so the
			// per-domain queries below are also run for id -1.
			domainList.Add(new SqlDomain()
			{
				id = -1,
				Name = "No Domain"
			});
			foreach (SqlDomain domain in domainList)
			{
				// Each domain is queried three times, once per operating system family, and only
				// the Application values are used; the dictionary keys are ignored.
				Dictionary<string, Application> winAppDictionary = ad.GetWindowsMajorAppsForDomainAllComputers(domain.id);
				foreach (Application app in winAppDictionary.Values)
				{
					AddAppToComputerDict(applicationDictionary, app);
				}
				Dictionary<string, Application> macAppDictionary = ad.GetMacOsMajorAppsForDomainAllComputers(domain.id);
				foreach (Application app in macAppDictionary.Values)
				{
					AddAppToComputerDict(applicationDictionary, app);
				}
				Dictionary<string, Application> linuxAppDictionary = ad.GetLinuxOsMajorAppsForDomain(domain.id);
				foreach (Application app in linuxAppDictionary.Values)
				{
					AddAppToComputerDict(applicationDictionary, app);
				}
			}
			Topic appInventoryTopic = new Topic()
			{
				Name = "Application Inventory",
				Id = "NIST_APPLICATION_TABLE",
				Style = SurveyHelper.TopicStyle.Table
			};
			appInventoryTopic.Instructions = "The table below details the applications discovered on the network. For each application, specify the criticality. Only the first 25 computers detected as having an application installed will be listed in the table below. To view the entire list of computers that have a specific application installed, complete the Technical Review assessment and review the Technical Assessment report and the Asset Inventory report.";
			appInventoryTopic.NameLocalized = InformInternationalization.NationalizationString(category, "S2", "Application Inventory");
			appInventoryTopic.InstructionsLocalized = InformInternationalization.NationalizationString(category, "S22", appInventoryTopic.Instructions);
			appInventoryTopic.Table = new InformTable()
			{
				Permissions = SurveyHelper.TablePermissions.None
			};
			appInventoryTopic.Table.Columns = GetApplicationInventoryColumns();
			// Rows are emitted in name order, so table order does not depend on query order.
			foreach (string appName in applicationDictionary.Keys.OrderBy(name => name))
			{
				InformTableRow row = new InformTableRow();
				row.Cells.Add(new InformTableCell()
				{ Value = appName });
				// The count is the number of entries collected for the name; AddAppToComputerDict
				// appends without removing repeats, so a computer reported twice counts twice.
				row.Cells.Add(new InformTableCell()
				{ Value = applicationDictionary[appName].Count() });
				// With 30 computers only the first 25 in collection order are listed, followed by
				// the truncation note; the count cell above still shows 30.
				row.Cells.Add(new InformTableCell()
				{ Value = ApplicationInventoryWorksheetBuilder.GetTruncatedComputersString(applicationDictionary[appName], 25) });
				row.Cells.Add(new InformTableCell()
				{ Value = "Medium" }); //2 criticality, default value Medium
				row.Cells.Add(new InformTableCell()
				{ Value = "Yes" }); //3 is application authorized, default value Yes
				appInventoryTopic.Table.Rows.Add(row);
			}
			return appInventoryTopic;
		}

		/// <summary>
		/// The first time a name is seen it gets an empty list, and every call then appends that
		/// application's computers. A null Name throws from Dictionary.ContainsKey, and a null
		/// computerList throws from AddRange.
		/// </summary>
		public static void AddAppToComputerDict(Dictionary<string, List<string>> applicationDictionary, Application app)
		{
			if (!applicationDictionary.ContainsKey(app.Name))
			{
				applicationDictionary.Add(app.Name, new List<string>());
			}

			applicationDictionary[app.Name].AddRange(app.computerList);
		}

		/// <summary>
		/// Joins at most maxCount names with ", " and appends a note only when names were left out.
		/// For ["a","b","c"] with maxCount 2 the result is "a, b ....Truncated findings to 2
		/// instances". With exactly maxCount names there is no note, and an empty list gives "".
		/// </summary>
		public static string GetTruncatedComputersString(List<string> computerNames, int maxCount)
		{
			string computerString = string.Join(", ", computerNames.Take(maxCount));
			if (computerNames.Count > maxCount)
			{
				string truncatedMessage = string.Format(" ....Truncated findings to {0} instances", maxCount);
				computerString += truncatedMessage;
			}

			return computerString;
		}

		/// <summary>
		/// The category uses the same localization key, S1, as the survey name.
		/// </summary>
		private static void AddApplicationInventoryCategory(Model.Survey survey, AssessmentData ad)
		{
			Category c = new Category()
			{
				Name = "Application Inventory",
				Id = "applicationinventory",
				Enabled = true
			};
			c.NameLocalized = InformInternationalization.NationalizationString(category, "S1", "Application Inventory");
			Topic appInventory = GetApplicationInventoryTopic(ad);
			// The inventory topic is left out when no applications were found, but the additional
			// applications topic is always added, so the category never has zero topics.
			if (appInventory.Table.Rows.Count > 0)
			{
				c.Topics.Add(appInventory);
			}
			Topic additionalApplications = GetAdditionalApplicationsTopic();
			c.Topics.Add(additionalApplications);
			survey.Categories.Add(c);
		}
	}
}
