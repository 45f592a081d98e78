/*
 * Builds a worksheet survey with one category per domain, plus a final "No Domain" bucket. Each
 * category holds a single table topic with one row for each computer in that domain. A row shows
 * the computer's type, IPv4 addresses, Wi-Fi status and scan status, counts of distinct files with
 * sensitive data, and an empty authorization choice. Generate first collects the names of
 * computers whose Wi-Fi scans list at least one interface. It then walks GetComputersByDomain,
 * drops domains with no computers, and passes each remaining domain to GetDomainCategory, which
 * defines the columns and calls AddComputerRow for each computer.
 * GetSensitiveDataAssessmentWorksheetTableRows goes the other way, flattening a survey's tables
 * back into row objects.
 */
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using System;
using System.Collections.Generic;
using System.Linq;


namespace NetworkAssessment.Survey.Builders.CM2
{
    public class SensitiveDataAssessmentWorksheetBuilder
    {
        /// <summary>
        /// Cell positions in each row. GetDomainCategory adds its column headers in this order and
        /// AddComputerRow adds its cells in this same order, so all three must change together.
        /// </summary>
        public const int DEVICE_NAME_INDEX = 0;
        public const int DEVICE_TYPE_INDEX = 1;
        public const int IP_ADDRESSES_INDEX = 2;
        public const int WIFI_ACCESS_DETECTED_INDEX = 3;
        public const int FILE_SCAN_PERFORMED_INDEX = 4;
        public const int EPHI_DATA_FILES_DETECTED_INDEX = 5;
        public const int GDPR_PD_FILES_DETECTED_INDEX = 6;
        public const int PCI_CHD_FILES_DETECTED_INDEX = 7;
        public const int PII_DATA_FILES_DETECTED_INDEX = 8;
        public const int AUTHORIZED_TO_STORE_SENSITIVE_DATA_INDEX = 9;

        /// <summary>
        /// Used as the category name and Id for computers fetched with domain id -1, and,
        /// uppercased, inside that category's topic Id.
        /// </summary>
        private const string S_NODOMAIN = "No Domain";

        /// <summary>
        /// Walks every category, topic and table row and wraps each row that has at least one cell,
        /// together with its category, in a row object. Each topic is expected to have a Table. A
        /// survey with no categories gives an empty list.
        /// </summary>
        public static List<SensitiveDataAssessmentWorksheetTableRow> GetSensitiveDataAssessmentWorksheetTableRows(Model.Survey sensitiveDataAssessmentWorksheet)
        {
            List<SensitiveDataAssessmentWorksheetTableRow> result = new List<SensitiveDataAssessmentWorksheetTableRow>();


            foreach (Category category in sensitiveDataAssessmentWorksheet.Categories)
            {
                List<Topic> t = category.Topics;
                foreach (Topic topic in t)
                {
                    List<InformTableRow> rowTable = topic.Table.Rows;

                    // Process topic rows
                    foreach (InformTableRow row in rowTable)
                    {
                        // Skip empty rows
                        if (row.Cells.Count > 0)
                        {
                            SensitiveDataAssessmentWorksheetTableRow o = new SensitiveDataAssessmentWorksheetTableRow(row, category);
                            result.Add(o);
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// wifiScans may be null, in which case no computer is marked as having Wi-Fi, although
        /// computers that ran cdf still show "No" rather than "-".
        /// </summary>
        public static Model.Survey Generate(AssessmentData ad, List<WifiScan> wifiScans)
        {
            Model.Survey sensitiveDataAssessmentWorksheet = new Model.Survey();
            sensitiveDataAssessmentWorksheet.Name = "Sensitive Data Assessment Worksheet";
            sensitiveDataAssessmentWorksheet.Instructions = "";          
            sensitiveDataAssessmentWorksheet.FormType = Model.Survey.InFormType.Mixed;
            sensitiveDataAssessmentWorksheet.Module = Model.Survey.InFormModule.General;

            // Keep track of the computers with detected Wi-Fi access (have wifi scans)
            HashSet<string> computersWithWifi = new HashSet<string>();

            // Check if there are wifi scans
            if (wifiScans != null) {
                // Only add computers with Wi-Fi detected to the hashset, and only if at least one interface has wifi
                var computersWithWifiDetected = wifiScans.Where(ws => ws.interfaceList != null && ws.interfaceList.Any()).Select(ws => ws.computer);

                // Add the computers with Wi-Fi detected to the hashset
                foreach (var computer in computersWithWifiDetected)
                {
                    // The set removes duplicates, so a computer with several scans is stored once.
                    computersWithWifi.Add(computer);
                }
            }

            // Get the computers to be added to sheet, by domain, with at least one computer
            var computersByDomainWithOneOrMoreComputers = GetComputersByDomain(ad)
                .Where(d => d.Value.Any());

            // For each domain, add its topic
            foreach (var domainKeyValue in computersByDomainWithOneOrMoreComputers)
            {
                // Add domain category to sheet with the computers
                Category domainCategory = GetDomainCategory(domainKeyValue.Key, domainKeyValue.Value, ad, computersWithWifi);
                sensitiveDataAssessmentWorksheet.Categories.Add(domainCategory);
            }

            // Ensure sections are numbered
            sensitiveDataAssessmentWorksheet.PopulateCategoryTopicSectionNumbersIfNotFilled();

            // Return the survey
            return sensitiveDataAssessmentWorksheet;
        }

        /// <summary>
        /// Lazy iterator: each GetComputerDetailsByDomain query runs only when the caller reaches
        /// that pair. Every real domain comes first, then the "No Domain" pair is always yielded
        /// last.
        /// </summary>
        public static IEnumerable<KeyValuePair<string, List<Computer>>> GetComputersByDomain(AssessmentData ad)
        {
            foreach (SqlDomain domain in ad.GetDomains())
            {
                yield return new KeyValuePair<string, List<Computer>>(domain.Name, ad.GetComputerDetailsByDomain(domain.id));
            }
            yield return new KeyValuePair<string, List<Computer>>(S_NODOMAIN, ad.GetComputerDetailsByDomain(-1));
        }

        /// <summary>
        /// domainName is used unchanged as the category Name and Id and uppercased in the topic Id,
        /// e.g. "corp.local" gives "SENSITIVE_DATA_CORP.LOCAL" and the fallback gives
        /// "SENSITIVE_DATA_NO DOMAIN". Every computer passed in gets a row, whether or not any
        /// sensitive files were counted.
        /// </summary>
        public static Category GetDomainCategory(string domainName, List<Computer> computers, AssessmentData ad, 
            HashSet<string> computersWithWifi)
        {
            Category domainCategory = new Category()
            {
                Enabled = true,
                Name = domainName,
                Id = domainName,
            };

            Topic domainTopic = new Topic() {
                Id = "SENSITIVE_DATA_" + domainName.ToUpper(),
                Style = SurveyHelper.TopicStyle.Table,
                IsMandatory = true
            };
            domainTopic.Name = "Assets with Sensitive Data";
            domainTopic.Instructions = "The list below details the computer assets on the network that appear to be storing Sensitive Data. Sensitive Data was detected from the most recent sensitive data scans performed and imported into this assessment. Assign a Sensitive Data Storage Authorization status to each computer identified as storing Sensitive Data.";
            domainTopic.Table = new InformTable();
                        
            // Device Name is the only column marked as key. The first nine columns are read-only
            // and filled by AddComputerRow.
            domainTopic.Table.Columns.Add(new InformTableColumn() { Header = "Device Name", ColumnStyle = SurveyHelper.ColumnStyle.ReadOnly, Defaultvalue = "", IsKey = true });
            domainTopic.Table.Columns.Add(new InformTableColumn() { Header = "Device Type", ColumnStyle = SurveyHelper.ColumnStyle.ReadOnly, Defaultvalue = "" });
            domainTopic.Table.Columns.Add(new InformTableColumn() { Header = "IP Address(es)", ColumnStyle = SurveyHelper.ColumnStyle.ReadOnly, Defaultvalue = "" });
            domainTopic.Table.Columns.Add(new InformTableColumn() { Header = "Wi-Fi Access Detected", ColumnStyle = SurveyHelper.ColumnStyle.ReadOnly, Defaultvalue = "" });
            domainTopic.Table.Columns.Add(new InformTableColumn() { Header = "File Scan Performed", ColumnStyle = SurveyHelper.ColumnStyle.ReadOnly, Defaultvalue = "" });
            domainTopic.Table.Columns.Add(new InformTableColumn() { Header = "ePHI Data Files Detected", ColumnStyle = SurveyHelper.ColumnStyle.ReadOnly, Defaultvalue = "" });
            domainTopic.Table.Columns.Add(new InformTableColumn() { Header = "GDPR PD Files Detected", ColumnStyle = SurveyHelper.ColumnStyle.ReadOnly, Defaultvalue = "" });
            domainTopic.Table.Columns.Add(new InformTableColumn() { Header = "PCI CHD Files Detected", ColumnStyle = SurveyHelper.ColumnStyle.ReadOnly, Defaultvalue = "" });
            domainTopic.Table.Columns.Add(new InformTableColumn() { Header = "PII Data Files Detected", ColumnStyle = SurveyHelper.ColumnStyle.ReadOnly, Defaultvalue = "" });

            // The only editable column. AddComputerRow leaves its cell blank so the assessor picks
            // one of the three choices.
            domainTopic.Table.Columns.Add(new InformTableColumn() { Header = "Authorized to Store Sensitive Data", ColumnStyle = SurveyHelper.ColumnStyle.MultipleChoice, Choices = new List<string>() { "Authorized", "Not Authorized", "N/A" } });

            // Add a row for each computer
            foreach (Computer computer in computers)
            {
                AddComputerRow(computer, domainTopic.Table, ad, computersWithWifi);
            }

            domainCategory.Topics.Add(domainTopic);       

            return domainCategory;
        }

        /// <summary>
        /// Adds ten cells in the order of the *_INDEX constants and makes four data queries per
        /// computer, one for each kind of sensitive data.
        /// </summary>
        public static void AddComputerRow(Computer computer, InformTable table, AssessmentData ad, HashSet<string> computersWithWifi) {
            InformTableRow row = new InformTableRow();

            //Device Name
            row.Cells.Add(new InformTableCell() { Value = computer.Name });

            //Device Type
            row.Cells.Add(new InformTableCell() { Value = GetComputerTypeString(computer) });
            
            //IP Address(es)
            row.Cells.Add(new InformTableCell() { Value = AssessmentData.GetOnlyIpV4Addresses(computer.IpAddresses) });

            //Wi-Fi Access Detected
            row.Cells.Add(new InformTableCell() { Value = GetComputerWifiDetectedString(computer, computersWithWifi) });

            //File Scan Performed (if either legacy or survey run is scan performed deep, otherwise no)
            bool piiScanned = computer.PiiRun || computer.GdprScanType == "deep" || computer.PciScanType == "deep" || computer.HipaaScanType == "deep";
            // Example: PiiRun false and GdprScanType "deep" gives "Yes". Only the exact lowercase
            // string "deep" counts.
            row.Cells.Add(new InformTableCell() { Value = piiScanned ? "Yes" : "No" });

            //ePHI
            int startingHipaa = ad.GetHipaaDeepItemsForComputer(computer.Id)
                .GroupBy(hipaa => hipaa.Filename)
                .Count();

            // When the HIPAA scan was not "deep", the cell shows "-" even if stored items exist.
            row.Cells.Add(new InformTableCell() { Value = GetCountOrDash(computer.HipaaScanType == "deep", startingHipaa) });

            //GDPR PD
            var gdprCount = ad.GetGdprDataItemsForComputer(computer.Id)
                .GroupBy(gdpr => gdpr.FilePath)
                .Count();

            row.Cells.Add(new InformTableCell() { Value = GetCountOrDash(computer.GdprScanType == "deep", gdprCount) });

            //PCI CHD
            var pciCount = ad.GetPanFileNamesForComputer(computer.Id)
                .Count;

            row.Cells.Add(new InformTableCell() { Value = GetCountOrDash(computer.PciScanType == "deep", pciCount) });

            //PII
            var piiCount = ad.GetPiiFilesItemsForComputer(computer.Id)
                .GroupBy(pii => pii.FileName)
                .Count();

            // PII is gated on PiiRun rather than on a scan type string.
            row.Cells.Add(new InformTableCell() { Value = GetCountOrDash(computer.PiiRun, piiCount) });

            //Authorized to Store Sensitive Data
            row.Cells.Add(new InformTableCell() { Value = "" });

            table.Rows.Add(row);
        }

        // Gets the dataCount as a string if hasScan is true, or "-" if false
        public static string GetCountOrDash(bool hasScan, int dataCount) {
            // Example: (true, 0) gives "0", showing a scan that found nothing, while (false, 7)
            // gives "-".
            return hasScan ? dataCount.ToString() : "-";
        }

        /// <summary>
        /// Returns "-" for a null or empty OS value. Otherwise any OS text containing "server" in
        /// any letter case gives "Server", and everything else, including unknown OS text, gives
        /// "Workstation".
        /// </summary>
        public static string GetComputerTypeString(Computer c) {
            if (String.IsNullOrEmpty(c.osBestValue)) {
                return "-";
            }
            return c.osBestValue.ToLower().Contains("server") ? "Server" : "Workstation";
        }

        public static string GetComputerWifiDetectedString(Computer c, HashSet<string> computersWithWifi) {
            // If the device didn't run cdf, the wifi status is unknown
            if (!c.CdfRun) {
                return "-";
            }

            // Else, detect based on whether there was a wifi scan for the same computer name
            return computersWithWifi.Contains(c.Name) ? "Yes" : "No";
        }        
    }
}
