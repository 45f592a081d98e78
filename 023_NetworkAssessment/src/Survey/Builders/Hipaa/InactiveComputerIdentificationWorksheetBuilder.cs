/*
 * Builds the HIPAA inactive computer identification worksheet. It lists computers with no login
 * within thirty days of the run date and a last boot more than thirty days before it, so each can
 * be marked possibly inactive, verified inactive or verified active. Generate builds one category
 * per domain with computers, plus "No Domain" for domain id -1, and AddComputerTopicsToCategory
 * adds the qualifying computers. The topic id "ICI_1000" and the computer-id tag are what the
 * computer identification builder reads back to decide which computers to skip or keep.
 */
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Model.Hipaa;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.SQLite.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace NetworkAssessment.Survey.Builders.Hipaa
{
	using Survey = NetworkAssessment.Survey.Model.Survey;

	public static class InactiveComputerIdentificationWorksheetBuilder
	{
		/// <summary>
		/// Only computers meeting the stale test get a topic, so a domain whose computers are all
		/// recent ends up as a category with no topics.
		/// </summary>
		private static void AddComputerTopicsToCategory(ref Category c, List<Computer> computers, AssessmentData ad)
		{
			foreach (var computer in computers)
			{
				// Example: with a run date on day 100 and a last boot on day 65, 65+30=95 < 100,
				// so a computer without a recent login qualifies. A last boot on day 75 gives 105,
				// so it does not.
				if (!computer.IsLoggedWithinThirtyDaysCount(ad.runDate) && computer.LastBootTime.AddDays(30) < ad.runDate)
				{
					var sb = new StringBuilder();

					// Last login comes first here because it is the reason the computer is listed.
					sb.Append("Last Login : ").Append(computer.GetBestLastLogonString()).Append(Environment.NewLine);
					sb.Append("OS: ").Append(computer.osBestValue).Append(Environment.NewLine);
					sb.Append("IP address: ").Append(computer.IpAddresses).Append(Environment.NewLine);
					sb.Append("Description: ").Append(computer.Description).Append(Environment.NewLine);

					// CPU text preference: a non-empty ProcessorName, then Cpu, then the name of
					// the first entry in Cpus.
					string cpuString = computer.Cpu;
					if (!string.IsNullOrEmpty(computer.ProcessorName))
						cpuString = computer.ProcessorName;

					//try to use the display name, else pick any old cpu
					if (string.IsNullOrEmpty(cpuString))
					{
						foreach (var c1 in computer.Cpus)
						{
							cpuString = c1.Name;
							break;
						}
					}


					string ramString = "";
					// "0" and "" count as unknown RAM. In that case the memory-bank sizes that
					// convert to int are summed instead, so banks "2048" and "2048" give "4096
					// MB", and a zero total leaves the RAM line blank.
					if (computer.Ram != "0" && computer.Ram != "")
					{

						ramString = computer.Ram;
						if (ramString.Trim().Length > 0)
							ramString += " MB";
					}

					if (string.IsNullOrEmpty(ramString))
					{
						var ram = 0;
						foreach (var memoryBank in computer.MemoryBanks)
						{
							try
							{
								ram = ram + Convert.ToInt32(memoryBank.Size);
							}
							catch
							{
							}
						}
						if (ram > 0)
						{
							ramString = ram.ToString() + " MB";
						}
					}

					sb.Append("CPU : ").Append(cpuString).Append(Environment.NewLine);
					sb.Append("RAM : ").Append(ramString).Append(Environment.NewLine);

					// Every topic shares the id "ICI_1000", and the tag carries the computer id as
					// text. The computer identification builder parses that tag when it reads the
					// "Verified Active" and "Verified Inactive" answers.
					var topic =
						new Topic
						{
							Name = computer.Name,
							Id = "ICI_1000",
							Instructions = sb.ToString(),
							Checked = false,
							Style = SurveyHelper.TopicStyle.MultipleChoice,
							IsMandatory = true,
							Tags = new List<string> { computer.Id + "" }
						};
					topic.Choices.Add(new Choice { Label = "Possibly Inactive" });
					topic.Choices.Add(new Choice { Label = "Verified Inactive" });
					topic.Choices.Add(new Choice { Label = "Verified Active" });

					c.Topics.Add(topic);
				}
			}
		}

		public static Survey Generate(List<Survey> surveys, AssessmentData ad)
		{
			var survey = new Survey();


			survey.Name = HipaaConstants.TITLE_INACTIVECOMPUTERIDENTIFICATION;
			survey.Instructions = "This worksheet is intended to collect information regarding whether or not a particular computer is believed to inactive. ";
			survey.FormType = Survey.InFormType.Mixed;
			survey.Module = Survey.InFormModule.HIPAA;
			foreach (var d in ad.GetDomains())
			{
				var workstations = ad.GetComputerDetailsByDomain(d.id);
				if (workstations.Count > 0)
				{
					var category = new Category
					{
						Enabled = true,
						Name = d.name,
						Id = d.name
					};
					category.Instructions =
						"The following computers have been tagged as possibly being inactive due to their last login time. Each inactive computer should be verified as computers which are connected to the network but experiencing communication issues may be falsely marked as inactive. Verified inactive computers should be removed from Active Directory to prevent misidentification in the future.";

					// Sorting with Computer's own comparison fixes the order in which topics are
					// added. The name sort below sets the final order.
					workstations.Sort();
					AddComputerTopicsToCategory(ref category, workstations, ad);

					category.Topics =
						category.Topics.OrderBy(o => o.Name)
							.ToList();

					survey.Categories.Add(category);
				}
			}


			// Domain id -1 gathers computers without a domain into the "No Domain" category.
			var workstationsNoDomain = ad.GetComputerDetailsByDomain(-1);

			if (workstationsNoDomain.Count > 0)
			{
				var category = new Category
				{
					Enabled = true,
					Name = "No Domain",
					Id = "No Domain"
				};
				category.Instructions =
					"The following computers have been tagged as possibly being inactive due to their last login time. Each inactive computer should be verified as computers which are connected to the network but experiencing communication issues may be falsely marked as inactive. Verified inactive computers should be removed from Active Directory to prevent misidentification in the future.";

				workstationsNoDomain.Sort();
				AddComputerTopicsToCategory(ref category, workstationsNoDomain, ad);

				category.Topics =
					category.Topics.OrderBy(o => o.Name)
						.ToList();

				survey.Categories.Add(category);
			}


			// Categories are ordered by name, so "No Domain" sorts among the domain names.
			survey.Categories =
				survey.Categories.OrderBy(o => o.Name)
					.ToList();

			// Places this worksheet before the computer identification worksheet (4003) that
			// consumes its answers.
			survey.SortOrder = 4001;
			survey.PopulateCategoryTopicSectionNumbersIfNotFilled();
			return survey;
		}
	}
}
