/*
 * Holds the data compared between assessments: LoginHistory keeps one computer's history rows
 * split into interactive, network and remote lists, and LoginHistories wraps a list of them. Each
 * type overrides Diffable's GetMatchProperties to return a single property name.
 */
using System.Collections.Generic;

namespace NetworkAssessment.Security.Reports
{
    class LoginHistory : Diffable
    {
        public List<HistoryReportRow> InteractiveReportRows { get; set; }
        public List<HistoryReportRow> NetworkReportRows { get; set; }
        public List<HistoryReportRow> RemoteReportRows { get; set; }
        public Computer Computer { get; set; }

        public override string[] GetMatchProperties()
        {
            return new string[] { "Logon" };
        }
    }

    class LoginHistories : Diffable
    {
        public List<LoginHistory> LoginHistoryList { get; set; }

        public override string[] GetMatchProperties()
        {
            return new string[] { "LoginHistoryList" };
        }
    }

    
}
