/*
 * Builds the PCI worksheet that asks whether each service, listening port, driver, startup
 * program, server feature and disk of every in-scope server is necessary. It reads the first
 * survey titled as the cardholder data environment worksheet and keeps each CDE_1000 topic
 * answered Yes whose first tag is a non-negative computer id. It also requires that computer's
 * best OS value to contain "server". For each kept server it fills one category from the
 * assessment data and from the OpenVAS scan whose ip matches the computer's address string. Every
 * topic defaults to Yes, and its tags are computer id, item name, computer name and IP addresses,
 * in that order. Topics within a category, and then the categories, are sorted by name before the
 * shared helpers number the survey.
 */
using NetworkAssessment.Openvas.OpenVas7;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.Util;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Security.Principal;
using static NetworkAssessment.Survey.Util.SurveyHelper;

namespace NetworkAssessment.Survey.Builders.PCI
{
    public static class CardholderDataEnvironmentNecessaryWorksheetBuilder
    {
        /// <summary>
        /// The six Add helpers differ only in name prefix, Id and instruction text, so the Id marks
        /// the kind of item: CDENS_1000 service, 1001 protocol, 1002 driver, 1003 startup, 1004
        /// feature, 1005 file system. All topics of one kind share that Id within a category, and
        /// the tags tell them apart.
        /// </summary>
        private static void AddComputerServiceTopicToCategory(Category c, string serviceName, Computer computer)
        {
            Topic t = new Topic() { Name = ("Service: " + serviceName), Id = "CDENS_1000", Style = TopicStyle.MultipleChoice };
            t.Instructions = "Is the service necessary?";
            t.IsMandatory = true;
            t.Tags = new List<string>() { computer.Id + "", serviceName, computer.Name, computer.IpAddresses };
            // Both the Selected flag and Response are set to Yes, so the preselected choice and
            // the stored answer agree from the start.
            t.Choices.Add(new Choice() { Label = "Yes", Selected = true });
            t.Choices.Add(new Choice() { Label = "No" });
            t.Choices.Add(new Choice() { Label = "Unknown" });
            t.Response = "Yes";
            c.Topics.Add(t);
        }

        private static void AddComputerDriverTopicToCategory(Category c, string driverName, Computer computer)
        {
            Topic t = new Topic() { Name = ("Driver: " + driverName), Id = "CDENS_1002", Style = TopicStyle.MultipleChoice };
            t.Instructions = "Is the driver necessary?";
            t.IsMandatory = true;
            t.Tags = new List<string>() { computer.Id + "", driverName, computer.Name, computer.IpAddresses };
            t.Choices.Add(new Choice() { Label = "Yes", Selected = true });
            t.Choices.Add(new Choice() { Label = "No" });
            t.Choices.Add(new Choice() { Label = "Unknown" });
            t.Response = "Yes";
            c.Topics.Add(t);
        }

        private static void AddComputerStartupProgramTopicToCategory(Category c, string programName, Computer computer)
        {
            Topic t = new Topic() { Name = ("Startup: " + programName), Id = "CDENS_1003", Style = TopicStyle.MultipleChoice };
            t.Instructions = "Is the startup program necessary?";
            t.IsMandatory = true;
            t.Tags = new List<string>() { computer.Id + "", programName, computer.Name, computer.IpAddresses };
            t.Choices.Add(new Choice() { Label = "Yes", Selected = true });
            t.Choices.Add(new Choice() { Label = "No" });
            t.Choices.Add(new Choice() { Label = "Unknown" });
            t.Response = "Yes";
            c.Topics.Add(t);
        }

        private static void AddComputerFeatureTopicToCategory(Category c, string featureName, Computer computer)
        {
            Topic t = new Topic() { Name = ("Feature: " + featureName), Id = "CDENS_1004", Style = TopicStyle.MultipleChoice };
            t.Instructions = "Is the feature necessary?";
            t.IsMandatory = true;
            t.Tags = new List<string>() { computer.Id + "", featureName, computer.Name, computer.IpAddresses };
            t.Choices.Add(new Choice() { Label = "Yes", Selected = true });
            t.Choices.Add(new Choice() { Label = "No" });
            t.Choices.Add(new Choice() { Label = "Unknown" });
            t.Response = "Yes";
            c.Topics.Add(t);
        }

        private static void AddComputerFileSystemToCategory(Category c, string fileSystemName, Computer computer)
        {
            Topic t = new Topic() { Name = ("File system: " + fileSystemName), Id = "CDENS_1005", Style = TopicStyle.MultipleChoice };
            t.Instructions = "Is the file system necessary?";
            t.Tags = new List<string>() { computer.Id + "", fileSystemName, computer.Name, computer.IpAddresses };
            t.IsMandatory = true;
            t.Choices.Add(new Choice() { Label = "Yes", Selected = true });
            t.Choices.Add(new Choice() { Label = "No" });
            t.Choices.Add(new Choice() { Label = "Unknown" });
            t.Response = "Yes";
            c.Topics.Add(t);
        }

        private static void AddComputerProtocolTopicToCategory(Category c, string protocol, Computer computer)
        {
            Topic t = new Topic() { Name = ("Listening Protocol: " + protocol), Id = "CDENS_1001", Style = TopicStyle.MultipleChoice };
            t.Instructions = "Is the protocol necessary?";
            t.Tags = new List<string>() { computer.Id + "", protocol, computer.Name, computer.IpAddresses };
            t.IsMandatory = true;
            t.Choices.Add(new Choice() { Label = "Yes", Selected = true });
            t.Choices.Add(new Choice() { Label = "No" });
            t.Choices.Add(new Choice() { Label = "Unknown" });
            t.Response = "Yes";
            c.Topics.Add(t);
        }

        // Building CDEServicesWorksheet
        public static Model.Survey Generate(List<Model.Survey> surveys, AssessmentData ad, List<OpenVas7Scan> scanList)
        {
            // When no cardholder data environment survey exists, the survey is returned at the
            // next check with no categories and without the sort order, emptiness check or
            // numbering applied below.
            Model.Survey s = new Model.Survey();
            s.Module = Model.Survey.InFormModule.PCI;
            s.Name = PciConstants.TITLE_CARDHOLDERDATAENVIRONMENTNECESSARYSERVICES;
            s.FormType = Model.Survey.InFormType.Mixed;

            Model.Survey firstCdeSurvey = SurveyHelper.GetFirstSurveyWithTitle(surveys, PciConstants.TITLE_CARDHOLDERDATAENVIRONMENT);
            if (firstCdeSurvey == null)
            {
                return s;
            }

            // Scans are indexed by ip; when several scans share an ip, the first one in scanList
            // wins and later ones are ignored.
            Dictionary<string, OpenVas7Scan> externalVulnerabilityScan = new Dictionary<string, OpenVas7Scan>();
            foreach (OpenVas7Scan os in scanList)
            {
                if (!externalVulnerabilityScan.ContainsKey(os.ip))
                {
                    externalVulnerabilityScan.Add(os.ip, os);
                }
            }

            // categoryNum advances only for servers that pass every filter, so Ids run Category1,
            // Category2 and so on without gaps.
            int categoryNum = 1;
            foreach (Topic credEnvFormServer in SurveyHelper.GetTopicWithId(firstCdeSurvey, "CDE_1000"))
            {
                // Skips topics with missing or empty tags and any response other than "yes" in any
                // letter case, e.g. "Yes" or "YES" pass.
                if (credEnvFormServer.Tags == null || credEnvFormServer.Response == null || !(credEnvFormServer.Tags.Count > 0) || !(credEnvFormServer.Response.ToUpper() == "YES"))
                {
                    continue;
                }

                // The first tag carries the computer id; Convert.ToInt32 throws if that tag is not
                // numeric.
                int computerId = Convert.ToInt32(credEnvFormServer.Tags[0]);
                if(computerId < 0)
                {
                    continue;
                }

                // Only the base details and disks are loaded, which is enough for the OS check,
                // name, addresses and file system topics below.
                Computer computer = ad.GetComputerDetails(computerId, AssessmentData.ComputerParts.Disks | AssessmentData.ComputerParts.Base);
                // Matching is case-insensitive on the best OS value, e.g. "Windows Server 2019"
                // passes and "Windows 10 Pro" is skipped.
                if (!computer.osBestValue.ToLower().Contains("server"))
                {
                    continue;
                }

                String catId = "Category" + categoryNum++;
                Category c = new Category() { Enabled = true, Name = computer.Name, Id = catId, Instructions = "IP Address: " + computer.IpAddresses };

                List<Service> serviceList = ad.GetServicesForComputerId(computerId);
                foreach (Service service in serviceList)
                {
                    AddComputerServiceTopicToCategory(c, service.DisplayName, computer);
                }

                // The whole IpAddresses string is used as the lookup key, so ports are added only
                // when it equals a scan's ip exactly.
                if (!string.IsNullOrWhiteSpace(computer.IpAddresses))
                {
                    if (externalVulnerabilityScan.ContainsKey(computer.IpAddresses))
                    {
                        OpenVas7Scan os = externalVulnerabilityScan[computer.IpAddresses];

                        // Each open port becomes a protocol topic named with its transport, e.g.
                        // TCP port 443 gives "Listening Protocol: 443/tcp".
                        foreach (int tcpPort in os.tcpPortList)
                        {
                            AddComputerProtocolTopicToCategory(c, tcpPort.ToString() + "/tcp", computer);
                        }

                        foreach (int udpPort in os.udpPortList)
                        {
                            AddComputerProtocolTopicToCategory(c, udpPort.ToString() + "/udp", computer);
                        }
                    }
                }

                // A driver is skipped when a topic with the same "Driver: " name is already in the
                // category, so a device listed twice yields one topic; a null list adds nothing.
                List<Driver> driversList = ad.GetDriversForComputerId(computer.Id);
                if (driversList != null)
                {
                    foreach(Driver driver in driversList)
                    {
                        bool exist = false;
                        foreach(Topic topic in c.Topics)
                        {
                            if(topic.Name.Equals("Driver: " + driver.DeviceName))
                            {
                                exist = true;
                            }
                        }

                        if(!exist)
                        {
                            AddComputerDriverTopicToCategory(c, driver.DeviceName, computer);
                        }
                       
                    }
                }
                
                List<StartupProgram> startList = ad.GetStartupProgramsForComputerId(computer.Id);
                if (startList != null)
                {
                    foreach (StartupProgram startupProgram in startList)
                    {
                        // Entries whose startup item is that operating-system label are named by
                        // their command instead, so entries sharing the label still get distinct
                        // topics.
                        if (startupProgram.StartupItem.Equals("Microsoft Windows Operating System"))
                        {
                            
                            AddComputerStartupProgramTopicToCategory(c, startupProgram.Command, computer);
                        }
                        else
                        {
                            
                            AddComputerStartupProgramTopicToCategory(c, startupProgram.StartupItem, computer);
                        }
                    }
                }

                // Server features come from the assessment data; a null list adds no feature
                // topics.
                List<Feature> featureList = ad.GetServerFeaturesForComputerId(computer.Id);
                if (featureList != null)
                {
                    foreach (Feature feature in featureList)
                    {
                        bool exist = false;
                        foreach (Topic topic in c.Topics)
                        {
                            if (topic.Name.Equals("Feature: " + feature.Caption))
                            {
                                exist = true;
                            }
                        }

                        if (!exist)
                        {
                            AddComputerFeatureTopicToCategory(c, feature.Name, computer);
                        }
                    }
                }

                if (computer.Disks != null)
                {
                    foreach (Disk disk in computer.Disks)
                    {
                        // One file system topic is added per disk drive, with no duplicate check.
                        AddComputerFileSystemToCategory(c, disk.Drive, computer);
                    }
                }

                // Sorting by full name groups topics by their prefix, e.g. all "Driver: " topics
                // come before any "Service: " topic.
                c.Topics = c.Topics.OrderBy(o => o.Name).ToList();

                s.Categories.Add(c);
            }

            // Categories are reordered by computer name after their Ids were assigned, so
            // Category1 need not be first.
            s.Categories = s.Categories.OrderBy(o => o.Name).ToList();
            s.SortOrder = 5009;
            EnsureSurveyNotEmpty(s);
            SetAllTopicsMandatory(s, true);
            // Numbering runs last, so section numbers follow the sorted categories and topics.
            s.PopulateCategoryTopicSectionNumbersIfNotFilled();
            return s;
        }
    }
}
