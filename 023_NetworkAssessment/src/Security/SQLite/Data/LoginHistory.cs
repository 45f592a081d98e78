/*
 * Holds login-history report rows for one computer, split into interactive, network and remote
 * lists, plus a serializable wrapper that holds a list of these. Each type overrides
 * GetMatchProperties from Diffable, naming Computer or LoginHistoryList as its match property.
 */
using System;
using System.Collections.Generic;

namespace NetworkAssessment.Security.SQLite.Data
{
    [Serializable]
    public class LoginHistories : Diffable
    {
        public List<LoginHistory> LoginHistoryList { get; set; }

        public override String[] GetMatchProperties()
        {
            return new String[] { "LoginHistoryList" };
        }
    }

    public class LoginHistory : Diffable
    {
        public Computer Computer { get; set; }
        public List<HistoryReportRow> InteractiveReportRows { get; set; }
        public List<HistoryReportRow> NetworkReportRows { get; set; }
        public List<HistoryReportRow> RemoteReportRows { get; set; }

        public override String[] GetMatchProperties()
        {
            return new String[] { "Computer" };
        }
    }
}
