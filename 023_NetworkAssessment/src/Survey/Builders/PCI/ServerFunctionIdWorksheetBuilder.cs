/*
 * Builds the PCI server function worksheet from the already-answered Cardholder Data Environment
 * survey. For each CDE topic answered "yes", Generate reads a computer id from the topic's first
 * tag and loads that computer from AssessmentData. It keeps the computer only if its OS string
 * contains "server" and it was active within 30 days of the run date. Each kept server becomes a
 * free-form topic whose note lists OS, IP, description, CPU, RAM and last login, prefilled with
 * the CDE topic's follow-up answer. Categories reuse the CDE category names, and both categories
 * and topics are sorted by name.
 */
using System.Linq;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.SQLite.Data;
using System;
using System.Collections.Generic;
using System.Text;
using NetworkAssessment.style;

namespace NetworkAssessment.Survey.Builders.PCI
{
    public static class ServerFunctionIdWorksheetBuilder
    {
        public static Model.Survey Generate(List<Model.Survey> surveys, AssessmentData ad, IReportStyle reportStyle) 
        {
            Model.Survey survey = new Model.Survey();
            survey.Module = Model.Survey.InFormModule.PCI;
            survey.Name = PciConstants.TITLE_SERVERFUNCTIONIDWORKSHEET;
            survey.Instructions = "Each system in the Cardholder Data Environment (CDE) should only have one function. This worksheet is used to identify the function or functions of the servers in the CDE.";
            survey.FormType = Model.Survey.InFormType.Mixed;
            // The CDE survey must already be in surveys. First() throws if no survey has that
            // title, and only the first match is read.
            Model.Survey cde = SurveyHelper.GetSurveysWithTitle(surveys, PciConstants.TITLE_CARDHOLDERDATAENVIRONMENT).First();
            foreach (Model.Category importCategory in cde.Categories)
            {
                Model.Category category = null;
                foreach (Model.Topic importTopic in importCategory.Topics)
                {
                    // Matches "yes" in any letter case; a null or other response skips the topic.
                    if (importTopic.Response != null && importTopic.Response.ToUpper() == "YES")
                    {
                        int computerId = 0;
                        // TryParse leaves computerId at 0 when the first tag is not a number; -1
                        // is the only value skipped here. Tags.First() throws if the topic has no
                        // tags.
                        int.TryParse(importTopic.Tags.First(), out computerId);
                        if (computerId == -1)
                            continue;
                        Computer computer = ad.GetComputerDetails(computerId, AssessmentData.ComputerParts.All);
                        if (!computer.osBestValue.ToLower().Contains("server")) continue;
                        string value = string.Empty;
                        // Reads the first follow-up of the first choice. Any exception, such as no
                        // choices or no follow-ups, is swallowed and value stays empty.
                        try
                        { 
                            value = importTopic.Choices.First().FollowUpTopics.First().Response;
                        }
                        catch(Exception) { }
                        // The category is created on the first computer that passes the filters
                        // above and is named and identified by the CDE category name. It is
                        // created before the activity check below.
                        if (category == null)
                        {
                            category = new Category { Enabled = true, Name = importCategory.Name, Id = importCategory.Name };
                            importCategory.Instructions = "";
                        }
                        // Keeps the computer if the 30-day logon check passes or it booted within
                        // 30 days of runDate. For example, a boot 25 days before runDate plus 30
                        // days lands 5 days after runDate, so the computer is kept.
                        if (computer.IsLoggedWithinThirtyDaysCount(ad.runDate) || computer.LastBootTime.AddDays(30) >= ad.runDate)
                        {
                            StringBuilder bestValue = new StringBuilder();
                            bestValue.Append("OS: ").Append(computer.osBestValue).Append(Environment.NewLine);
                            bestValue.Append("IP address: ").Append(computer.IpAddresses).Append(Environment.NewLine);
                            bestValue.Append("Description: ").Append(computer.Description).Append(Environment.NewLine);

                            // CPU text defaults to Cpu, is replaced by ProcessorName when that is
                            // non-empty, and if still empty takes the name of the first entry in
                            // Cpus.
                            string cpuString = computer.Cpu;
                            if (!string.IsNullOrEmpty(computer.ProcessorName))
                                cpuString = computer.ProcessorName;
                            if (string.IsNullOrEmpty(cpuString) )
                            {
                                foreach (Cpu cpu in computer.Cpus)
                                {
                                    cpuString = cpu.Name;
                                    break;
                                }
                            }

                            string memString = "";
                            // A Ram value of "0" or "" counts as unknown; otherwise " MB" is
                            // appended when Ram has non-blank text. If memString is still empty,
                            // the bank sizes are summed, skipping any that fail to convert. For
                            // example, banks "4096", "4096" and "n/a" give "8192 MB".
                            if (computer.Ram != "0" && computer.Ram != "")
                            {
                                memString = computer.Ram;
                                if (memString.Trim().Length > 0)
                                    memString += " MB";
                            }
                            if (string.IsNullOrEmpty(memString))
                            {
                                int ram = 0;
                                foreach (var mem in computer.MemoryBanks)
                                {
                                    try
                                    {
                                        ram += Convert.ToInt32(mem.Size);
                                    }
                                    catch { }
                                }
                                if (ram > 0)
                                {
                                    memString = ram+ " MB";
                                }
                            }
                            bestValue.Append("CPU : ").Append(cpuString).Append(Environment.NewLine);
                            bestValue.Append("RAM : ").Append(memString).Append(Environment.NewLine);
                            string formattedDate = reportStyle.GetDateFormattedWithTime(computer.GetBestLastLogonString());
                            bestValue.Append("Last Login : ").Append(formattedDate).Append(Environment.NewLine);
                            // The topic is named after the computer and uses its id. The list
                            // carries the id first, the same position the CDE topics above use for
                            // it, followed by the name, IPs and the details block, which is also
                            // stored as the Note.
                            Topic topic = SurveyHelper.AddFreeFormTopic(category, computer.Name, computer.Id.ToString() ?? "", "List the primary function of each server first. Additional functionality should be added on separate lines.", new List<string>() { computer.Id.ToString() ?? "", computer.Name, computer.IpAddresses, bestValue.ToString() });
                            topic.Note = bestValue.ToString();
                            // Prefills the answer with the CDE follow-up text so the assessor
                            // starts from it.
                            topic.Response = value;

                        }
                    }
                }
                if (category != null)
                {
                    // OrderBy is stable, so topics with equal computer names keep their insertion
                    // order.
                    category.Topics = category.Topics.OrderBy(o => o.Name).ToList();
                    survey.Categories.Add(category);
                }
            }
            survey.Categories = survey.Categories.OrderBy(o => o.Name).ToList();
			survey.SortOrder = 5010;
			SurveyHelper.EnsureSurveyNotEmpty(survey);
            SurveyHelper.SetAllTopicsMandatory(survey, true);
			survey.PopulateCategoryTopicSectionNumbersIfNotFilled();
			return survey;
		}
    }
}
