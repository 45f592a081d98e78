/*
 * Holds one macOS server process's running and serving flags, service, version and comma-separated
 * port text, and converts such servers into scan records. Each server becomes one SqlScanRecord
 * with id -1, whose IP AssessmentData looks up by ComputerId.
 */
using NetworkAssessment.SQLite.Data;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NetworkAssessment.macos
{
    public class MacServer
    {
        public bool ProcessRunning;
        public bool Serving;
        public string ServiceName = "";
        public string Version = "";
        public string Ports = "";
        public int ComputerId;
    }

    public class MacServerDataAdapter
    {
        public static List<SqlScanRecord> ToScanRecordCollection(List<MacServer> servers, AssessmentData data)
        {
            List<SqlScanRecord> scanRecords = new List<SqlScanRecord>();

            foreach (MacServer server in servers)
            {
                SqlScanRecord record = new SqlScanRecord();
                record.Ip = data.GetFirstIpForComputer(server.ComputerId);
                // Ports "80, 443" becomes ["80", "443"]; an empty Ports string still yields one
                // empty entry.
                record.listeningPorts = server.Ports.Split(',').Select(s => s.Trim()).ToList();
                record.webServerType = server.Version;
                record.id = -1;
                scanRecords.Add(record);
            }
            return scanRecords;
        }
    }
}
