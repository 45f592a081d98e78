/*
 * Copies host names from the detailed-results CSV onto open-port entries by matching each row's IP
 * column to an entry's Ip. The injected scan data service parses the reader into header-keyed
 * rows. Rows missing a Hostname or IP key, or whose IP matches no entry, are skipped, and an
 * exception inside one row skips only that row.
 */
using NetworkAssessment.OpenPorts.Interfaces;
using NetworkAssessment.OpenPorts.Models;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.IO;

namespace NetworkAssessment.OpenPorts
{
    public class HostNameFinderService : IHostNameFinderService
    {
        private readonly IScanDataService scanDataService;
        public HostNameFinderService(IScanDataService scanDataService)
        {
            this.scanDataService = scanDataService;
        }
        public void SetHostNames(List<OpenPortsData> openPortsDataList, TextReader scanResultTextReader)
        {
            List<SortedDictionary<string, string>> resultData = scanDataService.ParseCsvData(scanResultTextReader);

            foreach (SortedDictionary<string, string> row in resultData)
            {
                try
                {
                    if (!row.ContainsKey("Hostname"))
                    {
                        continue;
                    }

                    string hostname = row["Hostname"];

                    if (!row.ContainsKey("IP")) {
                        continue;
                    }

                    string ip = row["IP"];

                    // Only the first entry with this IP is updated; if several rows carry the same
                    // IP, the last row read sets the name.
                    if (openPortsDataList.Exists(o => o.Ip == ip))
                    {
                        OpenPortsData found = openPortsDataList.Find(o => o.Ip == ip);
                        found.Hostname = hostname;
                    }
                }
                catch { }
            }
        }
    }
}
