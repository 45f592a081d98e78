/*
 * Builds the PCI cardholder-data-environment survey, which asks of each scanned system whether it
 * is in the environment. Generate makes one category per domain with computers and one "Non-domain
 * Devices" category from scan records. Each topic asks a Yes/No question, and Yes carries a
 * follow-up asking for the system's role. Tags on each topic identify the system: a computer id,
 * or "-1", the IP, "NONAD" and the MAC address when no computer record matches. The finished
 * survey has its categories sorted by name and then passes through the SurveyHelper finishing
 * steps.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.style;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;

namespace NetworkAssessment.Survey.Builders.PCI
{
    using Survey = NetworkAssessment.Survey.Model.Survey;

    public static class CardholderDataEnvironmentWorksheetBuilder
    {
        /// <summary>
        /// Builds the note that appears under the device specific question "Is this device part of the CDE?".
        /// </summary>
        private static string GetDeviceNoteForTopic(SqlScanRecord device)
        {
            StringBuilder sb = new StringBuilder();

            // The hostname is left out when it equals the IP, so a scan that only resolved the
            // address does not repeat it under the IP-named topic.
            if ((device.hostname != "") && (device.hostname != device.ip))
            {
                sb.Append("Hostname: ").Append(device.hostname).Append(Environment.NewLine);
            }

            if (device.sysDescr != "")
            {
                sb.Append("SysDescr: ").Append(device.sysDescr).Append(Environment.NewLine);
            }

            if (device.webServerType != "")
            {
                sb.Append("Web Server Type: ").Append(device.webServerType).Append(Environment.NewLine);
            }

            if (device.sysObjectId != "")
            {
                sb.Append("SysObjectId: ").Append(device.sysObjectId).Append(Environment.NewLine);
            }

            return sb.ToString();
        }

        /// <summary>
        /// Looks for a computer row linked to this scan record; when one exists, the note and tags
        /// come from that computer, otherwise from the scan record itself.
        /// </summary>
        private static void AddDeviceTopicsToCategory(ref Category c, SqlScanRecord device, AssessmentData ad,
            IReportStyle reportStyle)
        {
            var note = "";
            var macAddress = "";
            var topic = new Topic
            {
                Name = device.Ip,
                Id = "CDE_1000",
                Checked = false,
                Style = SurveyHelper.TopicStyle.MultipleChoice
            };

            DataTable dt = new DataTable();
            // Stays a fresh instance when no computer row matches; the Id > 0 test further down
            // reads this object to choose which topic gets tags.
            Computer computerForDevice = new Computer();

            ad.db.GetDataTable("select id from computers where scanRecordId = " + device.id, ref dt);
            if (dt.Rows.Count > 0)
            {
                // Only the first matching row is used, so if several computers share a scan record
                // id, the rest are ignored.
                int computerId = SqliteHelper.GetIntFromDataRow(dt.Rows[0], 0);
                computerForDevice = ad.GetComputerDetails(computerId, AssessmentData.ComputerParts.Base);
                // Hostname is included here because this topic is named by IP, not by computer
                // name.
                note = GetComputerNoteForTopic(computerForDevice, ad, true, reportStyle);
                topic.Tags = new List<string>() { computerForDevice.Id.ToString() };
            }
            else
            {
                note = GetDeviceNoteForTopic(device);
                ad.db.GetStringFromDatabase($"scanRecords", "macAddress", $"id = {device.id}", ref macAddress);
                
                // The "-1" sits in the slot where a computer id otherwise goes, followed by the
                // IP, the "NONAD" marker and the MAC read just above.
                topic.Tags = new List<string>() { "-1", device.ip, "NONAD", macAddress }; 
           
            }

            topic.Instructions = "Is this device part of the Cardholder Data environment?";
            topic.Note = note;
            topic.IsMandatory = true;

            Choice yesChoice = new Choice() { Label = "Yes" };
            topic.Choices.Add(yesChoice);

            Choice noChoice = new Choice() { Label = "No" };
            topic.Choices.Add(noChoice);


            // follow up
            var followUp = new Topic()
            {
                IsMandatory = true,
                Id = "SYSTEMROLE",
                Name = $"{device.ip} - System Role",
                Instructions = "Select the primary role of the system in the Cardholder Data Environment.",
                Style = SurveyHelper.TopicStyle.MultipleChoice
            };                

            // With a matched computer, the main topic's tags are replaced by the id and IP and the
            // follow-up gets none. Without one, the follow-up receives the same four tags as the
            // main topic.
            if (computerForDevice.Id > 0)
            {
                topic.Tags = new List<string>() { computerForDevice.Id.ToString(), device.ip };
            }
            else
            {
                 followUp.Tags = new List<string>() { "-1", device.ip, "NONAD", macAddress };

            }
            // Eleven role choices in a fixed order; the computer overload below builds the same
            // list, so both must change together.
            followUp.Choices.Add(new Choice() { Label = "POS Server" });
            followUp.Choices.Add(new Choice() { Label = "POS Terminal" });
            followUp.Choices.Add(new Choice() { Label = "Firewall" });
            followUp.Choices.Add(new Choice() { Label = "Router" });
            followUp.Choices.Add(new Choice() { Label = "Switch" });
            followUp.Choices.Add(new Choice() { Label = "User Workstation" });
            followUp.Choices.Add(new Choice() { Label = "Terminal" });
            followUp.Choices.Add(new Choice() { Label = "File Server" });
            followUp.Choices.Add(new Choice() { Label = "Web Server" });
            followUp.Choices.Add(new Choice() { Label = "Database Server" });
            followUp.Choices.Add(new Choice() { Label = "Other (describe in notes)" });
            // The role question hangs off the Yes choice only, so it is asked just for systems
            // marked as part of the environment.
            yesChoice.FollowUpTopics.Add(followUp);

            c.Topics.Add(topic);
        }

        /// <summary>
        /// Overloads share this name and are chosen by the list's element type: scan records here,
        /// computers below.
        /// </summary>
        private static void AddComputerTopicsToCategory(ref Category c, List<SqlScanRecord> devices, AssessmentData ad, IReportStyle reportStyle)
        {
            foreach (var device in devices)
            {
                AddDeviceTopicsToCategory(ref c, device, ad, reportStyle);
            }
        }

        /// <summary>
        /// Builds the note that appears under the domain device specific question "Is this device part of the CDE?".
        /// </summary>
        private static string GetComputerNoteForTopic(Computer computer, AssessmentData ad, bool includeHostname, IReportStyle reportStyle)
        {
            StringBuilder sb = new StringBuilder();

            if (includeHostname)
            {
                if (computer.Name != "")
                {
                    sb.Append("Hostname: ").Append(computer.Name).Append(Environment.NewLine);
                }
            }

            // Details appear only when IsLoggedWithinThirtyDaysCount is true for the run date or
            // the last boot is within 30 days of it. For example, a boot 31 days before runDate
            // with no recent logon gives no details, so the note is just the hostname line or
            // empty.
            if ((computer.IsLoggedWithinThirtyDaysCount(ad.runDate)) || (computer.LastBootTime.AddDays(30) >= ad.runDate))
            {
                sb.Append("OS: ").Append(computer.osBestValue).Append(Environment.NewLine);
                sb.Append("IP address: ").Append(computer.IpAddresses).Append(Environment.NewLine);
                sb.Append("Description: ").Append(computer.Description).Append(Environment.NewLine);

                // CPU precedence: ProcessorName beats Cpu, and if both are empty the first entry
                // in Cpus is used.
                string cpuString = computer.Cpu;
                if (!string.IsNullOrEmpty(computer.ProcessorName))
                    cpuString = computer.ProcessorName;

                if (string.IsNullOrEmpty(cpuString))
                {
                    foreach (Cpu cpu in computer.Cpus)
                    {
                        cpuString = cpu.Name;
                        break;
                    }
                }

                string ramString = "";
                // A Ram of "0" or "" counts as missing. "8192" becomes "8192 MB", while an
                // all-whitespace value is kept as is without the suffix.
                if ((computer.Ram != "0") && (computer.Ram != ""))
                {
                    ramString = computer.Ram;
                    if (ramString.Trim().Length > 0)
                        ramString += " MB";
                }

                // Fallback sums the memory bank sizes. Banks whose size does not convert to an int
                // are skipped, so sizes "4096", "4096" and "n/a" give "8192 MB".
                if (string.IsNullOrEmpty(ramString))
                {
                    var totalRam = 0;
                    foreach(MemoryBank memoryBank in computer.MemoryBanks)
                    {
                        try
                        {
                            totalRam += Convert.ToInt32(memoryBank.Size);
                        }
                        catch { }
                    }

                    // A zero total leaves RAM blank, but the RAM line is still written with no
                    // value.
                    if(totalRam > 0)
                    {
                        ramString = totalRam.ToString()  + " MB";
                    }
                }

                sb.Append("CPU : ").Append(cpuString).Append(Environment.NewLine);
                sb.Append("RAM : ").Append(ramString).Append(Environment.NewLine);

                // The best last-logon string is passed through the report style so dates match the
                // rest of the report.
                string lastLogonTime = reportStyle.GetDateFormattedWithTime(computer.GetBestLastLogonString());
                sb.Append("Last Login : ").Append(lastLogonTime).Append(Environment.NewLine);
            }

            return sb.ToString();
        }

        /// <summary>
        /// For a domain computer the hostname is omitted because the topic is already named by
        /// computer name. An empty note therefore means the computer had no recent logon or boot,
        /// and it gets no topic.
        /// </summary>
        private static void AddComputerTopicsToCategory(ref Category c, Computer computer, AssessmentData ad, IReportStyle reportStyle)
        {

            var note = GetComputerNoteForTopic(computer, ad, false, reportStyle);
            if (note == "")
            {
                return;
            }
            var topic = new Topic
            {
                Name = computer.Name,
                Id = "CDE_1000",
                Checked = false,
                Style = SurveyHelper.TopicStyle.MultipleChoice
            };
           
            topic.Instructions = "Is this device part of the Cardholder Data environment?";
            topic.Note = note;
            topic.Tags = new List<string>() { computer.Id.ToString() };
            topic.IsMandatory = true;

            Choice yesChoice = new Choice() { Label = "Yes" };
            topic.Choices.Add(yesChoice); 

            Choice noChoice = new Choice() { Label = "No" };
            topic.Choices.Add(noChoice);


            // follow up
            var followUp = new Topic()
            {
                IsMandatory = true,
                Id = "SYSTEMROLE",
                Name = $"{computer.Name} - System Role",
                Instructions = "Select the primary role of the system in the Cardholder Data Environment.",
                Style = SurveyHelper.TopicStyle.MultipleChoice
            };
            // Unlike the device path, the follow-up here always carries the same computer id tag
            // as its parent topic.
            followUp.Tags = new List<string>() { computer.Id.ToString() };
            followUp.Choices.Add(new Choice() { Label = "POS Server" });
            followUp.Choices.Add(new Choice() { Label = "POS Terminal" });
            followUp.Choices.Add(new Choice() { Label = "Firewall" });
            followUp.Choices.Add(new Choice() { Label = "Router" });
            followUp.Choices.Add(new Choice() { Label = "Switch" });
            followUp.Choices.Add(new Choice() { Label = "User Workstation" });
            followUp.Choices.Add(new Choice() { Label = "Terminal" });
            followUp.Choices.Add(new Choice() { Label = "File Server" });
            followUp.Choices.Add(new Choice() { Label = "Web Server" });
            followUp.Choices.Add(new Choice() { Label = "Database Server" });
            followUp.Choices.Add(new Choice() { Label = "Other (describe in notes)" });
            yesChoice.FollowUpTopics.Add(followUp);

            c.Topics.Add(topic);
        }

        private static void AddComputerTopicsToCategory(ref Category c, List<Computer> computers, AssessmentData ad, IReportStyle reportStyle)
        {
            foreach (var computer in computers)
            {
                AddComputerTopicsToCategory(ref c, computer, ad, reportStyle);
            }
        }

        public static Survey Generate(List<Survey> surveys, AssessmentData ad, IReportStyle reportStyle)
        {
            var cdeSurvey = new Survey();
            cdeSurvey.Module = Survey.InFormModule.PCI;
            cdeSurvey.Name = PciConstants.TITLE_CARDHOLDERDATAENVIRONMENT;
            cdeSurvey.FormType = Survey.InFormType.Mixed;

            var domains = ad.GetDomains();
            foreach (var domain in domains)
            {
                // Domains that return no computers produce no category.
                var computers = ad.GetComputerDetailsByDomain(domain.id);
                if (computers.Count > 0)
                {
                    var category = new Category()
                    {
                        Enabled = true,
                        Name = domain.name,
                        Id = domain.name
                    };

                    // Sorts in place by Computer's own ordering. Topics are re-sorted by name
                    // below, so this order only survives for a domain named "Non-domain Devices".
                    computers.Sort();

                    AddComputerTopicsToCategory(ref category, computers, ad, reportStyle);

                    // The name check keeps the IP-based ordering reserved for the non-domain
                    // category from being overwritten by a name sort.
                    if (!category.Name.Equals("Non-domain Devices"))
                    {
                        category.Topics = category.Topics.OrderBy(o => o.Name).ToList();
                    }
                    cdeSurvey.Categories.Add(category);
                }
            }
            
            // Passing false keeps every non-domain scan record, including the ones the nmap filter
            // would otherwise drop.
            List<SqlScanRecord> devices = ad.GetNonDomainDevices(filterNmapResults: false);

            if (devices.Count > 0)
            {
                var category = new Category()
                {
                    Enabled = true,
                    Name = "Non-domain Devices",
                    Id = "Non-domain Devices"
                };
                AddComputerTopicsToCategory(ref category, devices, ad, reportStyle);

                // Topics here are named by IP, so they are sorted by address rather than by name.
                category.Topics = SurveyHelper.SortTopicsByIp(category.Topics);
                cdeSurvey.Categories.Add(category);
            }

            // The stable name sort places "Non-domain Devices" alphabetically among the domain
            // categories rather than always last.
            cdeSurvey.Categories = cdeSurvey.Categories.OrderBy(f => f.Name).ToList();

            cdeSurvey.SortOrder = 5004;

            // These finishing steps run after every category is added and sorted, so they act on
            // the final set and order of topics.
            SurveyHelper.EnsureSurveyNotEmpty(cdeSurvey);
            SurveyHelper.SetAllTopicsMandatory(cdeSurvey);
            cdeSurvey.PopulateCategoryTopicSectionNumbersIfNotFilled();

            return cdeSurvey;
        }
    }
}
