using System.Collections.Generic;
using System.Data.SQLite;
using System.Text.RegularExpressions;

namespace NetworkDetective.Files
{
    /// <summary>
    /// Finds the cloud services used from this computer in the browsers' history and cookies, as
    /// the HIPAA URL check does, and writes the matches to the cloudUrls table. The patterns are
    /// the service addresses the reports sort the matches by.
    /// </summary>
    public class CloudFileHandler : HipaaUrlHandler, IFileHandler
    {
        public static readonly List<Regex> cloudUrlRegexs = new List<Regex>()
        {
            new Regex(@"login\.salesforce\.com", RegexOptions.IgnoreCase),
            new Regex(@"drive\.google\.com", RegexOptions.IgnoreCase),
            new Regex(@"mail\.google\.com", RegexOptions.IgnoreCase),
            new Regex(@"outlook\.office\.com", RegexOptions.IgnoreCase),
            new Regex(@"outlook\.office365\.com", RegexOptions.IgnoreCase),
            new Regex(@"dropbox\.com", RegexOptions.IgnoreCase),
            new Regex(@"onedrive\.live\.com", RegexOptions.IgnoreCase),
            new Regex(@"app\.box\.com", RegexOptions.IgnoreCase),
            new Regex(@"idrive\.com", RegexOptions.IgnoreCase),
        };

        /// <summary>Reads the browser files as the HIPAA URL check does, with the cloud service patterns in place of its own.</summary>
        public new void HandleDirectory(string directoryPath, SQLiteOutput db)
        {
            lock (cloudUrlRegexs)
            {
                List<Regex> hipaaPatterns = DataCollection.hipaaUrlRegexs;
                DataCollection.hipaaUrlRegexs = new List<Regex>(cloudUrlRegexs);
                try { base.HandleDirectory(directoryPath, db); }
                finally { DataCollection.hipaaUrlRegexs = hipaaPatterns; }
            }
        }

        public new void Complete(int computerId, SQLiteOutput db)
        {
            WriteUrls(hipaaUrls, computerId, db);
        }

        /// <summary>The matches as rows of the cloudUrls table.</summary>
        public static void WriteUrls(Dictionary<string, MyHipaaUrl> urls, int computerId, SQLiteOutput db)
        {
            if (urls.Count < 1) return;
            SQLiteConnection con = db.GetSqlConnection();
            using (SQLiteCommand command = new SQLiteCommand(con))
            using (SQLiteTransaction trans = con.BeginTransaction())
            {
                foreach (KeyValuePair<string, MyHipaaUrl> kvp in urls)
                {
                    try { SQLiteOutput.ObjectToCommand(command, "cloudUrls", kvp.Value, "computerId", computerId); } catch { }
                }
                SQLiteOutput.CommitTransaction(trans, 10);
            }
            con.Close();
        }
    }
}
