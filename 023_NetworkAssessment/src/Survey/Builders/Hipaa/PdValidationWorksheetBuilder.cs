using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey.Util;
using MindFusion.Diagramming;
using NetworkAssessment.Survey.Model.Hipaa;
using NetworkAssessment.Survey.Model;

namespace NetworkAssessment.Survey.Builders.Hipaa
{
	/// <summary>
	/// Builds the ePHI validation worksheet: one category per domain with findings, one table topic
	/// per computer, and one row per deep-scan finding, capped at 25 rows per computer.
	/// </summary>
	public class PdValidationWorksheetBuilder
	{
		//IMPORTANT NOTE: No images in this scan, text only.

		//This worksheet will be built dynamically.
		//We are going to look at all Hipaa Results for this Assessment
		//We will then look at every domain
		//We will then look at every computer that has results
		//We will then create 1 table-sytle topic per computer that has results
		//	- For each computer, we will then add 1 row per result found.


		public static global::NetworkAssessment.Survey.Model.Survey Generate(AssessmentData ad)
		{
			//start with an empty form
			global::NetworkAssessment.Survey.Model.Survey survey = new Model.Survey();

			//replace the key properties for the document with the information from this report
			survey.Name = HipaaConstants.TITLE_PDVALIDATIONWORKSHEET;
			survey.Instructions = "";
			survey.FormType = Model.Survey.InFormType.Mixed;
			survey.Module = Model.Survey.InFormModule.HIPAA;

			// Any failure while reading the assessment is swallowed, so a partial or empty survey
			// is still returned with its title and module set.
			try
			{
				// A null assessment yields a survey with no categories.
				if (ad != null)
				{
					//Get the list of domains.
					List<SqlDomain> domains = ad.GetDomains();
					//Add a no-domain category (-1)
					domains.Add(new SqlDomain() { id = -1, Name = "No Domain" });


					//Walk the domains in alphabetical order.
					foreach (SqlDomain domain in domains)
					{
						//Get the list of computers
						List<Computer> computers = ad.GetComputerDetailsByDomain(domain.id);
						//Only process this domain if there are computers.
						if (computers != null && computers.Count > 0)
						{
							//Add computer topics under a domain category topic 
							AddComputerDomainCategory(survey, computers, domain, ad);
						}
					}
				}
			}
			catch (Exception e)
			{
			}

			//Make each topic mandatory by default
			SurveyHelper.SetAllTopicsMandatory(survey, true);   //now we are default mandatory

			//add all the numbers and id's now, so we can change some of them easily
			survey.PopulateCategoryTopicSectionNumbersIfNotFilled();

			return survey;
		}

		/// <summary>
		/// Create a category for each domain.
		/// This category will contain one topic for each computer that has Hipaa findings from a Deep Scan
		/// </summary>
		static private void AddComputerDomainCategory(global::NetworkAssessment.Survey.Model.Survey survey, List<Computer> computers, SqlDomain domain, AssessmentData ad)
		{
			// Set only when some computer has findings; it decides whether the category is added
			// to the survey.
			bool findingsFound = false;
			Model.Category newCategory = new Model.Category
			{
				Name = domain.Name,
				Id = "PD_VALIDATION_" + domain.name,
				Enabled = true,
			};

			// Keyed by computer Id so a computer returned twice for the domain gets only one
			// topic; the first occurrence wins. Despite the name, a Dictionary does not sort the
			// keys.
			Dictionary<int, Computer> sortedComputerList = new Dictionary<int, Computer>();
			//Generate a distinct list of computere from the list passed in.
			foreach (Computer computer in computers)
			{
				//add the item to the dictionary, if it doesn't already exist
				if (!sortedComputerList.ContainsKey(computer.Id))
					sortedComputerList.Add(computer.Id, computer);
				
			}

			// Refers to the table of the computer currently being filled; each new topic replaces
			// it.
			InformTable informTable = null;
			Dictionary<int, string> computersWithDbFiles = ad.GetComputersWithHipaaMedicalFiles(domain.id);

			//Walk every computer in the list
			foreach (KeyValuePair<int, Computer> kvp in sortedComputerList)
			{
				//Get the hipaa deep data results for this computer
				List<HipaaDeepDataItem> hipaaItems = ad.GetHipaaDeepItemsForComputer(kvp.Key);

				//Do we have entries. If not, skip this computer, if so create a topic for it.
				if (hipaaItems.Count > 0)
				{
					findingsFound = true;

					Computer computer = kvp.Value;

					//Create the title based on Computer Name and IP (if any)
					string computerName = computer.Name;
					// The IP lookup runs twice for the title; the suffix is added only when it
					// returns a non-empty address.
					if (!string.IsNullOrEmpty(ad.GetV4IpFromComputer(computer.Name)))
					{
						computerName = computer.Name + " (" + ad.GetV4IpFromComputer(computer.Name) + ")";
					}
					//Create the topic for this computer
					Topic newTopic = new Topic
					{
						Style = SurveyHelper.TopicStyle.Table,
						Id = "PD_" + domain.name + "_" + computer.Name,
						Name = computerName,
					};

					newTopic.Instructions = "The ePHI deep scan identified suspected instances of ePHI on these computers. "
						+ "If you believe an entry in this list of results is not ePHI, please mark the result as a false positive "
						+ "by assigning \"No\" in the Verified column for the entry.";

					//Create a table to hold the rows of results.
					newTopic.Table = new InformTable();

					//Create columns
					newTopic.Table.Columns = new List<InformTableColumn>();
					// All five read-only columns are keys, so together they identify a row; only
					// Verified is editable.
					newTopic.Table.Columns.Add(new InformTableColumn { ColumnStyle = SurveyHelper.ColumnStyle.ReadOnly, Header = "File Path", IsKey = true });    //HipaaItem.Filename
					newTopic.Table.Columns.Add(new InformTableColumn { ColumnStyle = SurveyHelper.ColumnStyle.ReadOnly, Header = "File Position", IsKey = true });
					newTopic.Table.Columns.Add(new InformTableColumn { ColumnStyle = SurveyHelper.ColumnStyle.ReadOnly, Header = "Type", IsKey = true });
					newTopic.Table.Columns.Add(new InformTableColumn { ColumnStyle = SurveyHelper.ColumnStyle.ReadOnly, Header = "Trigger Term", IsKey = true });
					newTopic.Table.Columns.Add(new InformTableColumn { ColumnStyle = SurveyHelper.ColumnStyle.ReadOnly, Header = "Personal Data", IsKey = true });     //HipaaItem unique MatchingTriggers
					newTopic.Table.Columns.Add(new InformTableColumn
					{
						ColumnStyle = SurveyHelper.ColumnStyle.MultipleChoice,
						Header = "Verified",
						Choices = new List<string>(new string[] { "Yes", "No" }),
						Defaultvalue = "Yes",

					});

					newTopic.Table.Rows = new List<InformTableRow>();

					informTable = newTopic.Table;

					//Add this new topic to the list.
					newCategory.Topics.Add(newTopic);

					//Create rows for all hipaa items in the table, creating a distinct at the same time.
					const int maxRecords=25;
					foreach (HipaaDeepDataItem item in hipaaItems)
					{
						// The same 25 limit also caps the distinct trigger terms in a single cell,
						// separately from the row cap.
						string uniqueTriggerTerms = GetUniqueTriggers(item.MatchingTriggers, maxRecords);     //limit to 25 

						//create blank row
						InformTableRow newRow = new InformTableRow();

						newRow.Cells.Add(new InformTableCell { Value = item.Filename });
						// File Position and Trigger Term stay blank because the finding supplies
						// no value for them here.
						newRow.Cells.Add(new InformTableCell { Value = "" });
						newRow.Cells.Add(new InformTableCell { Value = "ePHI" });
						newRow.Cells.Add(new InformTableCell { Value = "" });
						newRow.Cells.Add(new InformTableCell { Value = uniqueTriggerTerms });
						// The row starts as Verified "Yes", matching the column default; the
						// assessor marks false positives as "No".
						newRow.Cells.Add(new InformTableCell { Value = "Yes" });

						//add to the table
						informTable.Rows.Add(newRow);

						// Checked after the add, so a computer shows at most 25 rows; when
						// findings exceed that, the count left out is appended to this topic's
						// instructions. For example, 40 findings give 25 rows and "(15 out of 40
						// records not shown...)".
						if (informTable.Rows.Count() >= maxRecords)
						{
							//show the user how many missing records we had
							if (hipaaItems.Count() > maxRecords)
							{
								newTopic.Instructions += $" ({hipaaItems.Count() - maxRecords} out of {hipaaItems.Count()} records not shown due to size considerations)";
							}
							break;
						}
					}	//foreach item
				}	//hipaa item count
			}	//foreach computer

			// A domain whose computers all have zero findings adds no category, so empty domains
			// never show up.
			if (findingsFound)
			{
				//Add this new category to the Survey
				survey.Categories.Add(newCategory);
			}

		} //AddComputerDomainCategory()

		/// <summary>
		/// Get a distinct list of the Unique Trigger Terms so we don't get a bunch of duplicates in our Personal Data Validation Worksheet
		/// </summary>
		/// <param name="allTriggers"></param>
		/// <param name="maxTriggers"></param>
		/// <returns></returns>
		private static string GetUniqueTriggers(string allTriggers, int maxTriggers)
		{
			string retVal = "";
			try
			{
				//Create the list
				string[] strArray = allTriggers.Split(',');
				// HashSet drops exact duplicates only; terms are not trimmed, so "a" and " a" both
				// stay.
				HashSet<string> hashSetUniqueTriggerTerms = new HashSet<string>();
				foreach (string s in strArray)
				{
					hashSetUniqueTriggerTerms.Add(s);
				}
				List<string> listUniqueTriggerTerms = hashSetUniqueTriggerTerms.ToList();
				string text = null;
				// Truncate the list if too long
				if (listUniqueTriggerTerms.Count > maxTriggers)
				{
					// Keeps the first maxTriggers distinct terms. The notice text says 25 no
					// matter what maxTriggers is.
					listUniqueTriggerTerms = listUniqueTriggerTerms.GetRange(0, maxTriggers);
					text = " ....Truncated findings to 25 instances";
				}

				retVal = String.Join(",", listUniqueTriggerTerms.ToList<string>());
				if (!String.IsNullOrWhiteSpace(text))
				{
					retVal += text;
				}

			}
			catch (Exception ex)
			{
				//swallow this error, we don't want it bubbling out to someone trying to create a
				//document at this point.
			}

			return retVal;
		}

		/// <summary>
		/// helper method to redact sensitive personal data for the user
		/// </summary>
		/// <param name="personalData"></param>
		/// <returns></returns>
		private static string Redact(string personalData)
		{
			string retVal = personalData;
			if (personalData == null)
			{
				return String.Empty;
			}
			else
			{

				// Strings of up to two characters come back unchanged; longer ones keep the first
				// two characters and pad with asterisks to the same length, so "123456" becomes
				// "12****".
				if (retVal.Length > 2)
				{
					retVal = personalData.Substring(0, 2); //get the first two characters
					retVal = retVal.PadRight(personalData.Length, '*');    //pad to the original length with asterisks
				}

				return retVal;
			}
		}

	} //class PdValidationWorksheetBuilder
}
