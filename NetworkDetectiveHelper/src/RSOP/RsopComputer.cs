using System;
using System.Collections.Generic;

namespace NetworkDetectiveHelper.RSOP
{
    /// <summary>
    /// The RSOP data of one computer as the collector writes it: a "## NETWORK DETECTIVE" section
    /// (version, collection date, one "sid: sid|||sidType|||name|||domain|||localAccount" line per
    /// account) and one "## RSOP" section per user with the gpresult report, each closed by "## END".
    /// </summary>
    public class RsopComputer
    {
        public string version = "";
        public string collectionDateUtc = "";
        public List<RsopAccountData> accounts = new List<RsopAccountData>();
        public List<string> rsopReports = new List<string>();

        public void ParseFromString(string text)
        {
            accounts.Clear();
            rsopReports.Clear();
            string section = "";
            List<string> report = new List<string>();
            foreach (string rawLine in (text ?? "").Split('\n'))
            {
                string line = rawLine.TrimEnd('\r');
                if (line.StartsWith("## "))
                {
                    if (section == "## RSOP") rsopReports.Add(string.Join(Environment.NewLine, report).Trim());
                    section = line.Trim();
                    report.Clear();
                    continue;
                }
                if (section == "## RSOP")
                {
                    report.Add(line);
                }
                else if (section == "## NETWORK DETECTIVE")
                {
                    if (line.StartsWith("Version: ")) version = line.Substring(9).Trim();
                    else if (line.StartsWith("UTC Collection Date: ")) collectionDateUtc = line.Substring(21).Trim();
                    else if (line.StartsWith("sid: "))
                    {
                        string[] parts = line.Substring(5).Split(new string[] { "|||" }, StringSplitOptions.None);
                        if (parts.Length < 5) continue;
                        RsopAccountData data = new RsopAccountData();
                        data.sid = parts[0];
                        data.sidType = parts[1];
                        data.name = parts[2];
                        data.domain = parts[3];
                        data.localAccount = parts[4];
                        accounts.Add(data);
                    }
                }
            }
            if (section == "## RSOP") rsopReports.Add(string.Join(Environment.NewLine, report).Trim());
        }
    }
}
