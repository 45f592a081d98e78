using System;
using System.Collections.Generic;
using System.IO;

namespace NetworkDetectiveHelper.FileScanner
{
    public static class FileScannerHelper
    {
        /// <summary>The GDPR checks the deep file scan runs, one per country setting.</summary>
        public static List<FileScanSetting> fileScanSettingsList = new List<FileScanSetting>();

        /// <summary>
        /// Loads fileScanSettingsList from a tab-separated file, one check a line:
        /// country, regular expression, keywords (comma-separated, may be empty), validation codes
        /// (comma-separated, may be empty). Lines starting with # are comments. Returns the count.
        /// </summary>
        public static int LoadFileScanSettings(string file)
        {
            fileScanSettingsList.Clear();
            if (!File.Exists(file)) return 0;
            foreach (string line in File.ReadAllLines(file))
            {
                if (line.Trim() == "" || line.StartsWith("#")) continue;
                string[] parts = line.Split('\t');
                if (parts.Length < 2) continue;
                FileScanSetting setting = new FileScanSetting();
                setting.country = parts[0].Trim();
                setting.regexPattern = parts[1].Trim();
                if (parts.Length > 2) setting.keywords = SplitList(parts[2]);
                if (parts.Length > 3) setting.validationCodes = SplitList(parts[3]);
                fileScanSettingsList.Add(setting);
            }
            return fileScanSettingsList.Count;
        }

        private static List<string> SplitList(string text)
        {
            List<string> list = new List<string>();
            foreach (string s in text.Split(','))
            {
                if (s.Trim() != "") list.Add(s.Trim());
            }
            return list;
        }

        /// <summary>
        /// Names the kind of ID a finding is: the first keyword of the country's check that lists
        /// the trigger term, else of the country's first check ("" when the country has none).
        /// </summary>
        public static string GetFileScanType(string country, string triggerTerm)
        {
            FileScanSetting found = null;
            foreach (FileScanSetting s in fileScanSettingsList)
            {
                if (!string.Equals(s.country, country, StringComparison.OrdinalIgnoreCase)) continue;
                if (s.keywords.Exists(k => string.Equals(k, triggerTerm, StringComparison.OrdinalIgnoreCase))) { found = s; break; }
                if (found == null) found = s;
            }
            return found != null && found.keywords.Count > 0 ? found.keywords[0] : "";
        }

        /// <summary>
        /// Log files hold one record a line, so a match anywhere in them counts without a keyword
        /// close by.
        /// </summary>
        public static bool SkipProximityCheck(string filePath)
        {
            return Path.GetExtension(filePath ?? "").ToLower() == ".log";
        }
    }
}
