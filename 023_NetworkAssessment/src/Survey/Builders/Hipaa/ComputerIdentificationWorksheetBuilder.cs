/*
 * Builds the HIPAA computer identification worksheet, which asks for each computer whether it
 * holds ePHI, has no ePHI, or is an access gateway to ePHI. Generate first reads the answers on
 * the inactive computer identification worksheet from the given survey list, collecting the
 * computer ids marked "Verified Active" and "Verified Inactive". It then builds one category per
 * domain that has computers, plus a "No Domain" category for domain id -1.
 * AddComputerTopicsToCategory uses the two id lists to decide which computers get a topic. Topics
 * and categories are sorted by name before section numbers are filled in.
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

	public static class ComputerIdentificationWorksheetBuilder
	{
		/// <summary>
		/// Appends one mandatory multiple-choice topic per computer that passes the skip rules to
		/// c.Topics, in the order of the given list. The topic's single tag holds the computer id
		/// as text.
		/// </summary>
		private static void AddComputerTopicsToCategory(ref Category c, List<Computer> computers, AssessmentData ad, List<int> activeInactiveComputerIds, List<int> verifiedInactiveToSkipOverList)
		{
			foreach (var computer in computers)
			{
				// Computers confirmed inactive on the inactive worksheet are left out entirely,
				// whatever their login data.
				if (verifiedInactiveToSkipOverList.Contains(computer.Id))
				{
					continue;
				}
				// if computer has no login information but has active directory computer object, recon would call that inactive, but would really be unknown activity info
				if (!computer.IsLoggedWithinThirtyDaysCount(ad.runDate) && computer.LastBootTime.AddDays(30) < ad.runDate && !activeInactiveComputerIds.Contains(computer.Id) && computer.LastLogin != "")
				{
					continue;
				}

				var sb = new StringBuilder();
				sb.Append("OS: ").Append(computer.osBestValue).Append(Environment.NewLine);
				sb.Append("IP address: ").Append(computer.IpAddresses).Append(Environment.NewLine);
				sb.Append("Description: ").Append(computer.Description).Append(Environment.NewLine);

				// CPU text preference: a non-empty ProcessorName, then Cpu, then the name of the
				// first entry in Cpus. It stays empty or null if all of these are missing.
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
				// A Ram value of "0" or "" counts as unknown. A whitespace-only value is kept as
				// it is, without the " MB" suffix, and it also blocks the memory-bank fallback
				// below.
				if (computer.Ram != "0" && computer.Ram != "")
				{

					ramString = computer.Ram;
					if (ramString.Trim().Length > 0)
						ramString += " MB";
				}

				if (string.IsNullOrEmpty(ramString))
				{
					// Fallback total in MB from the memory banks, where sizes that fail
					// Convert.ToInt32 add nothing. Sizes "4096", "4096" and "n/a" give "8192 MB".
					// A zero total leaves the RAM line blank.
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
				sb.Append("Last Login : ").Append(computer.GetBestLastLogonString()).Append(Environment.NewLine);

				// Every topic shares the id "CI_1000", so the computer is identified only by its
				// name and the id tag. The instructions carry the collected hardware text.
				var topic =
					new Topic
					{
						Name = computer.Name,
						Id = "CI_1000",
						Instructions = sb.ToString(),
						Checked = false,
						Style = SurveyHelper.TopicStyle.MultipleChoice,
						IsMandatory = true,
						Tags = new List<string> { computer.Id + "" }
					};
				topic.Choices.Add(new Choice { Label = "Has ePHI" });
				topic.Choices.Add(new Choice { Label = "No ePHI" });
				topic.Choices.Add(new Choice { Label = "Access Gateway to ePHI" });

				c.Topics.Add(topic);
			}
		}

		/// <summary>
		/// Reads the inactive worksheet's answers from surveys, then builds and returns a new
		/// worksheet. The input surveys are not changed.
		/// </summary>
		public static Survey Generate(List<Survey> surveys, AssessmentData ad)
		{
			var survey = new Survey();

			Survey inactiveSurvey = null;
			// Only the first survey with the inactive worksheet title is used. Later ones with the
			// same title are ignored.
			foreach (var s in SurveyHelper.GetSurveysWithTitle(surveys, HipaaConstants.TITLE_INACTIVECOMPUTERIDENTIFICATION))
			{
				inactiveSurvey = s;
				break;
			}



			var ActivelyInactiveComputerIds = new List<int>();
			var verifiedInactiveToSkipOverList = new List<int>();

			// Reads the "ICI_1000" topics written by the inactive worksheet builder, whose first
			// tag is the computer id. Tags that do not parse as an int are ignored by the empty
			// catch, and ids already present are not added twice.
			foreach (var topic in SurveyHelper.GetTopicWithId(inactiveSurvey, "ICI_1000"))
			{
				if (topic.Tags.Count > 0 && topic.Response == "Verified Active")
				{
					try
					{
						var id = Convert.ToInt32(topic.Tags[0]);
						if (!ActivelyInactiveComputerIds.Contains(id))
						{
							ActivelyInactiveComputerIds.Add(id);
						}
					}
					catch (Exception)
					{
					}
				}

				if (topic.Tags.Count > 0 && topic.Response == "Verified Inactive")
				{
					try
					{
						var id = Convert.ToInt32(topic.Tags[0]);
						if (!verifiedInactiveToSkipOverList.Contains(id))
						{
							verifiedInactiveToSkipOverList.Add(id);
						}
					}
					catch (Exception)
					{
					}
				}
			}


			survey.Name = HipaaConstants.TITLE_COMPUTERIDENTIFICATION;
			survey.Instructions = "This worksheet is intended to collect information regarding whether or not a particular computer is believed to have ePHI. The responses are used for electronic verification and may change over time.";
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
						"Indicate if you believe the computer either 1) has ePHI, 2) does not have ePHI, or 3) is used to access other systems that may have ePHI and not as a true workstation. Systems used as access gateways (typically to EHR and other medical data systems) should not store data or be used as a workstation. If you do not know for certain the computer contains or does not contain ePHI, it is best to error on the side of indicating that it can potentially contain ePHI. You must indicate a response for every computer to complete this worksheet.";

					// Sorting with Computer's own comparison fixes the order in which topics are
					// added. The name sort just below decides the final order.
					workstations.Sort();
					AddComputerTopicsToCategory(ref category, workstations, ad, ActivelyInactiveComputerIds, verifiedInactiveToSkipOverList);

					category.Topics =
						category.Topics.OrderBy(o => o.Name)
							.ToList();

					survey.Categories.Add(category);
				}
			}


			// Domain id -1 selects computers with no domain, which go into one "No Domain"
			// category.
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
					"Indicate if you believe the computer either 1) has ePHI, 2) does not have ePHI, or 3) is used to access other systems that may have ePHI and not as a true workstation. Systems used as access gateways (typically to EHR and other medical data systems) should not store data or be used as a workstation. If you do not know for certain the computer contains or does not contain ePHI, it is best to error on the side of indicating that it can potentially contain ePHI. You must indicate a response for every computer to complete this worksheet.";

				workstationsNoDomain.Sort();
				AddComputerTopicsToCategory(ref category, workstationsNoDomain, ad, ActivelyInactiveComputerIds, verifiedInactiveToSkipOverList);

				category.Topics =
					category.Topics.OrderBy(o => o.Name)
						.ToList();

				survey.Categories.Add(category);
			}


			// The "No Domain" category is sorted by name together with the domain categories
			// rather than kept last.
			survey.Categories =
				survey.Categories.OrderBy(o => o.Name)
					.ToList();
			// Sets this worksheet's position relative to the other HIPAA worksheets: the inactive
			// worksheet uses 4001 and the share worksheet 4004.
			survey.SortOrder = 4003;
			// Called after all sorting, so any section numbers it assigns follow the final
			// category and topic order.
			survey.PopulateCategoryTopicSectionNumbersIfNotFilled();
			return survey;
		}
	}
}
