/*
 * Builds the BDR worksheet where the user flags which active computers are critical to the
 * business. Generate splits the active computers into servers and workstations by whether the OS
 * string contains "SERVER", and gives each computer a yes/no topic keyed by its Id. It then checks
 * that the survey is not empty, makes all topics mandatory and numbers the sections. Each topic's
 * note comes from GetComputerNoteForTopic, which lists the hostname and, for recently active
 * machines, OS, address, description, CPU, RAM and last login.
 */
using System;
using System.Collections.Generic;
using System.Text;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;

namespace NetworkAssessment.Survey.Builders.BDR {
    public static class CriticalSystemIDWorksheetBuilder {

        public static NetworkAssessment.Survey.Model.Survey Generate(AssessmentData ad) {
            NetworkAssessment.Survey.Model.Survey survey = new NetworkAssessment.Survey.Model.Survey();

            survey.Module = Model.Survey.InFormModule.BDR;
            survey.Name = BdrConstants.TITLE_CRITICALSYSTEMS;
            survey.Instructions = "Use this worksheet to indicate the most critical systems (such as servers) for backup purposes. You should use Bulk Entry to select all rows and set the value to a default to expedite completion of this worksheet. For instance, if you most systems are not critical, default them to 'no' and change the few that are to 'yes'.";
            survey.FormType = Model.Survey.InFormType.Mixed;
            survey.SortOrder = 5000;

            AddServerCategory(survey, ad);
            AddWorkstationCategory(survey, ad);

            SurveyHelper.EnsureSurveyNotEmpty(survey);
            // Runs after both categories exist, so every topic here becomes mandatory. No topic is
            // pre-answered.
            SurveyHelper.SetAllTopicsMandatory(survey, true);
            survey.PopulateCategoryTopicSectionNumbersIfNotFilled();

            return survey;
        }

        /// <summary>
        /// Servers are active computers whose upper-cased OS string contains "SERVER". A null OS
        /// string keeps a computer out of both categories.
        /// </summary>
        private static void AddServerCategory(NetworkAssessment.Survey.Model.Survey survey, AssessmentData ad) {
            Model.Category category = new Model.Category() { Name = "Servers", Id = "c1", Enabled = true };
            category.Instructions = "";

            List<Computer> computers = ad.GetActiveComputers();
            foreach (Computer computer in computers) {
                if (computer.osBestValue != null && computer.osBestValue.ToUpper().Contains("SERVER")) {
                    // The key is the computer Id, turned into text by concatenating it with an
                    // empty string.
                    Topic t = SurveyHelper.AddYesNoTopic(category, computer.Name, "SERVER_COMPUTER", "Is this system critical to the operation of the business?", new List<String> { computer.Id + "" ?? "" });
                    t.Note = GetComputerNoteForTopic(computer, ad, true);
                }
            }

            survey.Categories.Add(category);
        }

        /// <summary>
        /// Takes every active computer with a non-null OS string that lacks "SERVER", the exact
        /// complement of the server filter.
        /// </summary>
        private static void AddWorkstationCategory(NetworkAssessment.Survey.Model.Survey survey, AssessmentData ad) {
            Model.Category category = new Model.Category() { Name = "Workstations", Id = "c2", Enabled = true };
            category.Instructions = "";

            List<Computer> computers = ad.GetActiveComputers();
            foreach (Computer computer in computers) {
                if (computer.osBestValue != null && !computer.osBestValue.ToUpper().Contains("SERVER")) {
                    Topic t = SurveyHelper.AddYesNoTopic(category, computer.Name, "WORKSTATION_COMPUTER", "Is this system critical to the operation of the business?", new List<String> { computer.Id + "" ?? "" });
                    t.Note = GetComputerNoteForTopic(computer, ad, true);
                }
            }

            survey.Categories.Add(category);
        }

        /// <summary>
        /// Detail lines appear only if the computer logged in within thirty days of the run date,
        /// or its last boot plus 30 days is not before that date. Otherwise the note is just the
        /// hostname line, or empty when the name is "" or includeHostname is false.
        /// </summary>
        private static String GetComputerNoteForTopic(Computer computer, AssessmentData ad, Boolean includeHostname) {
            StringBuilder sb = new StringBuilder();
            if (includeHostname) {
                if (computer.Name != "") {
                    sb.Append("Hostname: ").Append(computer.Name).Append(Environment.NewLine);
                }
            }
            if (computer.IsLoggedWithinThirtyDaysCount(ad.runDate) || computer.LastBootTime.AddDays(30) >= ad.runDate) {
                sb.Append("OS: ").Append(computer.osBestValue).Append(Environment.NewLine);
                sb.Append("IP address: ").Append(computer.IpAddresses).Append(Environment.NewLine);
                sb.Append("Description: ").Append(computer.Description).Append(Environment.NewLine);
                // The CPU name falls back from ProcessorName to Cpu, then to the first Cpus entry;
                // the loop breaks after one item.
                String cpuName = computer.Cpu;
                if (!String.IsNullOrEmpty(computer.ProcessorName))
                    cpuName = computer.ProcessorName;
                if (String.IsNullOrEmpty(cpuName)) {
                    foreach (Cpu cpu in computer.Cpus) {
                        cpuName = cpu.Name;
                        break;
                    }
                }

                String ramSize = "";
                // A Ram value of "0" or "" counts as missing. Otherwise " MB" is appended, so
                // "16384" becomes "16384 MB".
                if (computer.Ram != "0" && computer.Ram != "") {
                    ramSize = computer.Ram;
                    if (ramSize.Trim().Length > 0)
                        ramSize += " MB";
                }
                // Missing RAM is rebuilt by summing the bank sizes and skipping any that fail
                // Convert.ToInt32, so sizes of 2048 and 2048 give "4096 MB". A zero total leaves
                // the RAM line with no value.
                if (String.IsNullOrEmpty(ramSize)) {
                    int ramMB = 0;
                    foreach (MemoryBank mb in computer.MemoryBanks) {
                        try {
                            ramMB += Convert.ToInt32(mb.Size);
                        }
                        catch {
                            //ignore
                        }
                    }
                    if (ramMB > 0) {
                        ramSize = ramMB.ToString() + " MB";
                    }
                }

                sb.Append("CPU : ").Append(cpuName).Append(Environment.NewLine);
                sb.Append("RAM : ").Append(ramSize).Append(Environment.NewLine);
                sb.Append("Last Login : ").Append(computer.GetBestLastLogonString()).Append(Environment.NewLine);
            }
            return sb.ToString();
        }
    }
}
