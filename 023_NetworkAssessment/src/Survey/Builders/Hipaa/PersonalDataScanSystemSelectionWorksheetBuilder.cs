using System;
using System.Collections.Generic;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey.Util;
using MindFusion.Diagramming;
using NetworkAssessment.Survey.Model.Hipaa;
using NetworkAssessment.Survey.Model;

namespace NetworkAssessment.Survey.Builders.Hipaa
{
	/// <summary>
	/// Builds the worksheet where the assessor picks which computers get the CPU-heavy ePHI deep
	/// scan, with one table per domain.
	/// </summary>
	public class PersonalDataScanSystemSelectionWorksheetBuilder
	{
		//This worksheet will be built dynamically.
		//The intent is to provide the user with the ability to select the systems they would like to scan for Personal Data.
		//The more systems that they scan, the better, but since it is CPU intensive it is not required.

		public static global::NetworkAssessment.Survey.Model.Survey Generate(AssessmentData ad, global::NetworkAssessment.Survey.Model.Survey computerIdentificationWorksheet)
		{
			//start with an empty form
			global::NetworkAssessment.Survey.Model.Survey survey = new Model.Survey();

			//replace the key properties for the document with the information from this report
			survey.Name = HipaaConstants.TITLE_PERSONALDATASCANSYSTEMSELECTIONWORKSHEET;
			survey.Instructions = "";
			survey.FormType = Model.Survey.InFormType.Mixed;
			survey.Module = Model.Survey.InFormModule.HIPAA;

			//Get the list of domains.
			var domains = ad.GetDomains();
			//Add a no-domain category (-1)
			domains.Add(new SqlDomain() { id = -1, Name = "No Domain" });


			//Walk the domains in alphabetical order.
			foreach (var dom in domains)
			{
				//Get the list of computers
				var computers = ad.GetComputerDetailsByDomain(dom.id);
				//only post the domain if we have computers that were found.
				if (computers != null && computers.Count > 0)
				{
					//Add computer topics under a domain category topic 
					AddComputerDomainCategory(survey, computers, dom, ad.runDate);
				}
			}

			//Make each topic mandatory by default
			SurveyHelper.SetAllTopicsMandatory(survey, true);   //now we are default mandatory

			//add all the numbers and id's now, so we can change some of them easily
			survey.PopulateCategoryTopicSectionNumbersIfNotFilled();

			return survey;
		}

		/// <summary>
		/// Create a category for the domain holding a table of the systems that can be selected for the scan.
		/// </summary>
		/// <param name="survey"></param>
		/// <param name="computers"></param>
		/// <param name="domain"></param>
		/// <param name="runDate"></param>
		static private void AddComputerDomainCategory(global::NetworkAssessment.Survey.Model.Survey survey, List<Computer> computers, SqlDomain domain, DateTime runDate)
		{
			//Create the category
			Model.Category category = new Model.Category()
			{
				Name = domain.Name,
				Id = $@"SCAN_SELECTION_{domain.name}",
				Enabled = true,
			};

			//create the topic (computer table, worth of results as a table)
			Topic computerListTopic = new Model.Topic()
			{
				Name = "Scan Selection",
				Id = $@"SCAN_SELECTION_TABLE",
				Style = SurveyHelper.TopicStyle.Table,
			};

			computerListTopic.Instructions = "In this worksheet, select each system that you wish to scan for ePHI as defined by HIPAA. " +
				"This scan is CPU intensive and may require a significant amount of time to complete. " +
				"It is best to coordinate the scan with office downtime or a non-critical period. " +
				"If you cannot run the scan on all computers, we recommended that you run the scan on a random sampling of systems during each assessment. " +
				"NOTE: You must select at least one computer to proceed.";

			//Create a table to hold the rows of results.
			computerListTopic.Table = new InformTable();

			//Create columns
			computerListTopic.Table.Columns = new System.Collections.Generic.List<InformTableColumn>();

			// Device Name and IP Address(es) are the key columns that identify a row; the
			// remaining columns are display only.
			computerListTopic.Table.Columns.Add(new InformTableColumn { Header = "Device Name", ColumnStyle = SurveyHelper.ColumnStyle.ReadOnly, IsKey = true });
			computerListTopic.Table.Columns.Add(new InformTableColumn { Header = "Device Type", ColumnStyle = SurveyHelper.ColumnStyle.ReadOnly });
			computerListTopic.Table.Columns.Add(new InformTableColumn { Header = "IP Address(es)", ColumnStyle = SurveyHelper.ColumnStyle.ReadOnly, IsKey = true });
			computerListTopic.Table.Columns.Add(new InformTableColumn { Header = "Operating System", ColumnStyle = SurveyHelper.ColumnStyle.ReadOnly });
			computerListTopic.Table.Columns.Add(new InformTableColumn { Header = "System Description", ColumnStyle = SurveyHelper.ColumnStyle.ReadOnly });

			//columns with multiple choice
			computerListTopic.Table.Columns.Add(new InformTableColumn
			{
				Header = "Include in Scan?",
				ValidationRule = "requireCount:1:Yes",
				ColumnStyle = SurveyHelper.ColumnStyle.MultipleChoice,
				Choices = new System.Collections.Generic.List<string>(new string[] {
					"Yes",
					 "No",
				 }),
			});

			// Counted for each row added, but the value is not read afterwards in this method.
			int inclusionCount = 0;

			// Computers that fail Include for the run date get no row, so a domain can produce a
			// table with no rows.
			foreach (Computer computer in computers)
			{
				//check to see if it meets the inclusion criteria. Don't let it spam into the survey.
				if (!computer.Include(runDate)) continue;

				//Grab a representative IP address.
				//We want a v4 address if we can possibly get one.

				string representativeIpAddress = AssessmentData.GetOnlyIpV4Addresses(computer.IpAddresses); //All addresses if no v4
				// Splits on both commas and semicolons. The first entry without a colon is taken
				// as IPv4 and overrides the filtered value above; when every entry has a colon,
				// the filtered value stays.
				string[] ipStringArray = computer.IpAddresses.Split(new char[] { ',', ';' }, System.StringSplitOptions.RemoveEmptyEntries);
				foreach (string ipAddress in ipStringArray)
				{
					//Get any value that looks like an IPv4 addr (this approach sucks, but we don't have other v4/v6 tools)
					//"Good enough"
					if (!ipAddress.Contains(":"))
					{
						representativeIpAddress = ipAddress;
						break;		//break out of this loop...
					}
				}

				InformTableRow newRow = new InformTableRow();

				newRow.Cells.Add(new InformTableCell { Value = computer.Name });
				// With no OS value the type is blank; otherwise any OS name containing "server",
				// ignoring case, counts as Server and all others as Workstation.
				newRow.Cells.Add(new InformTableCell { Value = computer.osBestValue !=null? computer.osBestValue.ToLower().Contains("server") ? "Server" : "Workstation" : "" });
				newRow.Cells.Add(new InformTableCell { Value = representativeIpAddress });
				newRow.Cells.Add(new InformTableCell { Value = computer.osBestValue });
				newRow.Cells.Add(new InformTableCell { Value = computer.Description });
				// Each system starts unselected, so the assessor must choose at least one "Yes" to
				// proceed.
				newRow.Cells.Add(new InformTableCell { Value = "No" });

				//add to the table
				computerListTopic.Table.Rows.Add(newRow);

				inclusionCount++;
			}

			//Add this topic to the category
			category.Topics.Add(computerListTopic);

			//Add this new category to the Survey
			survey.Categories.Add(category);

		}

	} //class PersonalDataScanSystemSelectionWorksheetBuilder
}
