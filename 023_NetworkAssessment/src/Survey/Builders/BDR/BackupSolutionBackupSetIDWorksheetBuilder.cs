/*
 * Builds the BDR worksheet that asks, for each discovered system, whether it is in the existing
 * solution's backup set. Generate adds a server category and a workstation category built from the
 * active computers, then one category of SQL Server instances and one of on-premises Exchange
 * servers. Every topic is a yes/no question keyed by identifiers of the system. When
 * noBackupSolution is true, each topic is pre-answered "No". Server and workstation topics carry a
 * hardware and login note from GetComputerNoteForTopic, while SQL and Exchange topics get an extra
 * "Backup not required" choice and a last-backup follow-up.
 */
using System;
using System.Collections.Generic;
using System.Text;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;

namespace NetworkAssessment.Survey.Builders.BDR {
    public static class BackupSolutionBackupSetIDWorksheetBuilder {

        public static NetworkAssessment.Survey.Model.Survey Generate(AssessmentData ad, Boolean noBackupSolution) {
            NetworkAssessment.Survey.Model.Survey survey = new NetworkAssessment.Survey.Model.Survey();

            survey.Module = Model.Survey.InFormModule.BDR;
            survey.Name = BdrConstants.TITLE_EXISTINGBACKUP;
            survey.Instructions = "This worksheet is used to indicate which systems are included in the current backup set of the existing solution. This helps determine coverage by the current backup solution.";
            survey.FormType = Model.Survey.InFormType.Mixed;
            survey.SortOrder = 5000;

            AddServerCategory(survey, ad, noBackupSolution);
            AddWorkstationCategory(survey, ad, noBackupSolution);

            // EnsureSurveyNotEmpty and SetAllTopicsMandatory see only the server and workstation
            // categories. The SQL and Exchange categories are added afterwards, so this pass
            // neither counts them nor marks them mandatory; moving those additions earlier would
            // change both.
            SurveyHelper.EnsureSurveyNotEmpty(survey);
            SurveyHelper.SetAllTopicsMandatory(survey, true);

            AddSqlServerCategory(survey, ad, noBackupSolution);
            AddOnPremiseExchangeCategory(survey, ad, noBackupSolution);
            survey.PopulateCategoryTopicSectionNumbersIfNotFilled();

            return survey;
        }


        /// <summary>
        /// Takes every active computer whose OS string, upper-cased, contains "SERVER". A computer
        /// with a null OS string goes into neither this category nor the workstation one.
        /// </summary>
        private static void AddServerCategory(NetworkAssessment.Survey.Model.Survey survey, AssessmentData ad, Boolean noBackupSolution) {
            Model.Category category = new Model.Category() { Name = "Servers", Id = "c1", Enabled = true };
            category.Instructions = "";

            List<Computer> computers = ad.GetActiveComputers();
            foreach (Computer computer in computers) {
                if (computer.osBestValue != null && computer.osBestValue.ToUpper().Contains("SERVER")) {
                    Topic t = SurveyHelper.AddYesNoTopic(category, computer.Name, "SERVER_COMPUTER", "Is this system included in the current backup set?", new List<String> { computer.Id.ToString() ?? "" });
                    t.Note = GetComputerNoteForTopic(computer, ad, true);
                    if (noBackupSolution) {
                        t.Response = "No";
                    }
                }
            }

            survey.Categories.Add(category);
        }


        /// <summary>
        /// Uses the exact complement of the server filter: a non-null OS string without "SERVER".
        /// Every active computer that has an OS string therefore lands in exactly one of the two
        /// categories.
        /// </summary>
        private static void AddWorkstationCategory(NetworkAssessment.Survey.Model.Survey survey, AssessmentData ad, Boolean noBackupSolution) {
            Model.Category category = new Model.Category() { Name = "Workstations", Id = "c2", Enabled = true };
            category.Instructions = "";

            List<Computer> computers = ad.GetActiveComputers();
            foreach (Computer computer in computers) {
                if (computer.osBestValue != null && !computer.osBestValue.ToUpper().Contains("SERVER")) {
                    Topic t = SurveyHelper.AddYesNoTopic(category, computer.Name, "WORKSTATION_COMPUTER", "Is this system included in the current backup set?", new List<String> { computer.Id.ToString() ?? "" });
                    t.Note = GetComputerNoteForTopic(computer, ad, true);
                    if (noBackupSolution) {
                        t.Response = "No";
                    }
                }
            }

            survey.Categories.Add(category);
        }


        /// <summary>
        /// Adds one topic per instance across every list in the dictionary's values. Each topic is
        /// titled "server\instance" and keyed by the server name followed by the instance name.
        /// </summary>
        private static void AddSqlServerCategory(NetworkAssessment.Survey.Model.Survey survey, AssessmentData ad, Boolean noBackupSolution) {
            Model.Category category = new Model.Category() { Name = "SQL Servers", Id = "c1", Enabled = true };
            category.Instructions = "";

            var sqlServers = ad.GetSqlServers();
            foreach (List<SqlServer> list in sqlServers.Values) {
                foreach (SqlServer sqlServer in list) {
                    Topic t = SurveyHelper.AddYesNoTopic(category, sqlServer.Server + "\\" + sqlServer.Instance, "SQLSERVER_COMPUTER", "Is this system included in the current backup set?", new List<String> { sqlServer.Server ?? "", sqlServer.Instance });
                    t.Choices.Add(new Choice() { Label = "Backup not required" });
                    if (noBackupSolution) {
                        t.Response = "No";
                    }
                    // Choices[0] is the first choice AddYesNoTopic created. The appended "Backup
                    // not required" goes to the end, so the last-backup follow-up attaches to that
                    // first choice.
                    Choice choice = t.Choices[0];
                    SurveyHelper.AddMultipleChoiceFollowupTopic(choice, "Last successful backup", "LAST_BACKUP", "When was it last successfully backed up?", new List<string>(), new string[] { "<1 day ago", ">1 day ago", ">3 days ago", ">5 days ago", ">1 week ago", ">2 weeks ago", ">1 month ago", "Never", "Unknown" });
                }
            }

            survey.Categories.Add(category);
        }


        /// <summary>
        /// Follows the same pattern for Exchange servers, limited by onlyOnPremise: true and titled
        /// and keyed by server name. Here the first choice is read before the extra choice is
        /// appended, which gives the follow-up the same target as in the SQL category.
        /// </summary>
        private static void AddOnPremiseExchangeCategory(NetworkAssessment.Survey.Model.Survey survey, AssessmentData ad, Boolean noBackupSolution) {
            Model.Category category = new Model.Category() { Name = "On-Premises Exchange Servers", Id = "c1", Enabled = true };
            category.Instructions = "";

            var exchangeServers = ad.GetExchangeServers(onlyOnPremise: true);
            foreach (List<ExchangeServer> list in exchangeServers.Values) {
                foreach (ExchangeServer exchangeServer in list) {
                    Topic t = SurveyHelper.AddYesNoTopic(category, exchangeServer.Name, "EXCHANGESERVER_COMPUTER", "Is this system included in the current backup set?", new List<String> { exchangeServer.Name ?? "" });

                    Choice choice = t.Choices[0];
                    t.Choices.Add(new Choice() { Label = "Backup not required" });
                    SurveyHelper.AddMultipleChoiceFollowupTopic(choice, "Last successful backup", "LAST_BACKUP", "When was it last successfully backed up?", new List<string>(), new string[] { "<1 day ago", ">1 day ago", ">3 days ago", ">5 days ago", ">1 week ago", ">2 weeks ago", ">1 month ago", "Never", "Unknown" });
                    if (noBackupSolution) {
                        t.Response = "No";
                    }
                }
            }

            survey.Categories.Add(category);
        }


        /// <summary>
        /// Builds a multi-line note. The hostname line appears only when includeHostname is true
        /// and the name is not empty; the detail lines appear only for a recently active computer.
        /// </summary>
        private static String GetComputerNoteForTopic(Computer computer, AssessmentData ad, Boolean includeHostname) {
            StringBuilder sb = new StringBuilder();
            if (includeHostname) {
                if (computer.Name != "") {
                    sb.Append("Hostname: ").Append(computer.Name).Append(Environment.NewLine);
                }
            }
            // A computer counts as recent if it logged in within thirty days of the run date, or
            // if its last boot plus 30 days is not before the run date. A boot 20 days before the
            // run passes, since boot plus 30 lands ten days after it. A boot 45 days before fails
            // unless the login check passes, and the note then holds at most the hostname.
            if (computer.IsLoggedWithinThirtyDaysCount(ad.runDate) || computer.LastBootTime.AddDays(30) >= ad.runDate) {
                sb.Append("OS: ").Append(computer.osBestValue).Append(Environment.NewLine);
                sb.Append("IP address: ").Append(computer.IpAddresses).Append(Environment.NewLine);
                sb.Append("Description: ").Append(computer.Description).Append(Environment.NewLine);
                // Prefers ProcessorName over Cpu. If both are empty, it takes the first entry of
                // Cpus; with no entries, the CPU line stays blank.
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
                // A Ram value of "0" or "" is treated as unknown. Any other value gets " MB"
                // appended, so "8192" becomes "8192 MB".
                if (computer.Ram != "0" && computer.Ram != "") {
                    ramSize = computer.Ram;
                    if (ramSize.Trim().Length > 0)
                        ramSize += " MB";
                }
                // When RAM is still unknown, it sums the memory bank sizes instead. Banks of 4096,
                // 4096 and one unconvertible size give "8192 MB", because the empty catch skips
                // the bad bank. A total of 0 leaves the RAM line with no value.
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
