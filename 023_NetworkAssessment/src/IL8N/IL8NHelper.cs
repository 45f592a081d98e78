/*
 * Loads INI-style translation text into a map of section name to key to string, and answers
 * lookups that fall back to a default the caller supplies. SetIL8NIniFile parses built-in INI
 * text, then can swap in an override file from disk, copy into it any pairs it lacks, and write it
 * back. Parse and ParseLine share _dictionary and _currentCategory, so each header line picks the
 * section for the key lines after it. The static helpers all use one lazily created shared
 * instance, so until SetIL8NIniFile runs on GetInstance() every lookup returns its default.
 */
namespace NetworkAssessment.IL8N
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Text.RegularExpressions;
    using NetworkAssessment.Util;

    public class IL8NHelper
    {
        /// <summary>
        /// GetString reads this on every call: found strings come back as "     [id][value]     "
        /// and misses as "    [!!id]default     ". WriteTo takes its values through GetString, so
        /// it would save the decorated form as well.
        /// </summary>
        public static bool DEBUG_SHOWCODES = false; // allows reference to strings by code while developing

        // Translation sections named by the issue rules (Issue.10.cs, Issue.17.cs).
        public static class category
        {
            public const string app = "app";
        }

        public static class Category
        {
            public const string CODE_STRING = "CODE_STRING";
        }

        /// <summary>
        /// Section name to (key to text). Parse assigns a new map each time, so a reference taken
        /// earlier, such as defaultDictionary in SetIL8NIniFile, stays a separate snapshot.
        /// </summary>
        protected Dictionary<string, Dictionary<string, string>> _dictionary;

        private static IL8NHelper _instance = null;

        public IL8NHelper()
        {
        }

        public System.Globalization.CultureInfo CurrentCulture { get; private set; }

        /// <summary>
        /// Section set by the most recent header line. It is not reset between Parse calls, and key
        /// lines that come before any header in the current text fail the lookup and are dropped.
        /// </summary>
        private string _currentCategory;

        /// <summary>
        /// Creates the shared instance on the first call. The public constructor can still make
        /// other instances, but every static helper here uses this one.
        /// </summary>
        public static IL8NHelper GetInstance()
        {
            if (_instance == null)
            {
                _instance = new IL8NHelper();
            }
            return _instance;
        }

        /// <summary>
        /// The argument is INI text, not a path; there is no override and the culture is en-US.
        /// </summary>
        public void SetIL8NIniResoure(string resource)
        {
            SetIL8NIniFile(resource, null, null);
        }

        /// <summary>
        /// Override values win, and only keys missing from the override are copied in. Example:
        /// default [app] S1=A, S2=B with override [app] S1=X gives S1=X, S2=B, and the file is
        /// rewritten. An override path that does not exist leaves the default map in effect.
        /// </summary>
        public void SetIL8NIniFile(string defaultResource, string overridePath, System.Globalization.CultureInfo useCulture = null)
        {
            if (string.IsNullOrWhiteSpace(defaultResource) && (string.IsNullOrEmpty(overridePath) || !File.Exists(overridePath)))
            {
                throw new Exception("Almost default resource or valid override file must be specified");
            }

            if (useCulture != null)
            {
                this.CurrentCulture = useCulture;
            }
            else
            {
                this.CurrentCulture = new System.Globalization.CultureInfo("en-US");
            }

            Dictionary<string, Dictionary<string, string>> defaultDictionary = null;
            if (!string.IsNullOrWhiteSpace(defaultResource))
            {
                Parse(defaultResource);
                // Keep the parsed default map before LoadIL8NIniFile replaces _dictionary.
                defaultDictionary = _dictionary;
            }

            if (overridePath != null)
            {
                if (File.Exists(overridePath))
                {
                    _il8nIniFile = overridePath;
                    LoadIL8NIniFile();

                    bool modifiedDict = false;
                    if (defaultDictionary != null)
                    {
                        foreach (string category in defaultDictionary.Keys)
                        {
                            if (!_dictionary.ContainsKey(category))
                            {
                                _dictionary[category] = new Dictionary<string, string>();
                            }
                            IEnumerable<string> newKeys = new HashSet<string>(defaultDictionary[category].Keys).Except(_dictionary[category].Keys);

                            foreach (string newKey in newKeys)
                            {
                                // modifies the override file by adding any missing category/pair from the internal resource
                                modifiedDict = true;
                                _dictionary[category][newKey] = defaultDictionary[category][newKey];
                            }
                        }
                    }
                    // The file is rewritten only when a pair was added, and then in WriteTo's
                    // layout, which drops its comments and sorts sections and keys.
                    if (modifiedDict) WriteTo(_il8nIniFile);
                }
            }
        }

        private void LoadIL8NIniFile()
        {
            _dictionary = new Dictionary<string, Dictionary<string, string>>();

            string ini = ReadFile();
            if (ini != null)
            {
                Parse(ini);
            }
        }

        private string _il8nIniFile = null;


        public List<string> GetCategories()
        {
            return _dictionary.Keys.OrderBy(k => k).ToList();
        }

        public Dictionary<string, string> GetCategories(string categor)
        {
            // First throws InvalidOperationException when no section has this name, while
            // GetString returns a default instead.
            var cat = _dictionary.First(x => x.Key == categor).Value;
            return cat;
        }

        public List<string> GetKeys(string category)
        {
            // sorts keys as S001, S002, ... S999
            return _dictionary[category].Keys.OrderBy(k => k, new IDComparer()).ToList();
        }

        /// <summary>
        /// Keys that contain S plus digits compare by that number, so S2 comes before S10 where a
        /// plain string comparison would put S10 first. If either key has no S, ordinary string
        /// comparison decides.
        /// </summary>
        private class IDComparer : IComparer<string>
        {
            public int Compare(string x, string y)
            {
                var xMatch = Regex.Match(x, @"S([0-9]*)");
                var yMatch = Regex.Match(y, @"S([0-9]*)");
                if (xMatch.Success && yMatch.Success)
                    return int.Parse(xMatch.Groups[1].Value).CompareTo(int.Parse(yMatch.Groups[1].Value));
                else
                    return x.CompareTo(y);
            }
        }

        public void WriteTo(string path)
        {
            // FileMode.Create overwrites the file. Each sorted section gets a [name] header and
            // then its key=value lines in IDComparer order.
            using (FileStream isoFileStream = File.Open(path, FileMode.Create, FileAccess.Write))
            {
                using (StreamWriter writer = new StreamWriter(isoFileStream, System.Text.Encoding.UTF8))
                {
                    foreach (var category in GetCategories())
                    {
                        writer.WriteLine("[" + category + "]");

                        foreach (var key in GetKeys(category))
                        {
                            writer.Write(key);
                            writer.Write("=");
                            writer.WriteLine(this.GetString(category, key, ""));
                        }
                    }
                    writer.Flush();
                }
            }
        }

        private string ReadFile()
        {
            try
            {
                using (FileStream isoFileStream = File.Open(_il8nIniFile, FileMode.Open, FileAccess.Read))
                {
                    using (StreamReader reader = new StreamReader(isoFileStream, System.Text.Encoding.UTF8))
                    {
                        return reader.ReadToEnd();
                    }
                }
            }
            catch (IOException e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Each character of Environment.NewLine is a separator and empty pieces are dropped, so
        /// blank lines never reach ParseLine. Any exception, including a null string, stops the
        /// loop quietly and keeps what was parsed so far.
        /// </summary>
        private void Parse(string iniString)
        {
            _dictionary = new Dictionary<string, Dictionary<string, string>>();

            try
            {
                string[] lines = iniString.Split(Environment.NewLine.ToCharArray(),
                                                 StringSplitOptions.RemoveEmptyEntries);

                foreach (string line in lines)
                    ParseLine(line);
            }
            catch
            {
            }
        }

        /// <summary>
        /// The checks run in this order: comment, header, key=value. A header wins over "=", so
        /// "[a=b]" is a header, and lines without "=" are ignored. A repeated header reuses its
        /// section and a repeated key keeps its first value. The key is trimmed but the value is
        /// cut from the untrimmed source line, so "S1 = Hi " yields key "S1" and value " Hi ".
        /// </summary>
        private void ParseLine(string line)
        {
            string srcLine = line;
            line = line.Trim();
            if (line == null) return;

            if (HasComment(line)) return;

            if (HasCategory(line))
            {
                try
                {
                    _currentCategory = ExtractCategory(line);
                }
                catch (Exception)
                {
                }

                try
                {
                    if (_dictionary.ContainsKey(_currentCategory)) return;
                    _dictionary.Add(_currentCategory, new Dictionary<string, string>());
                }
                catch
                {
                }
            }
            else if (HasKey(line))
            {
                try
                {
                    string key = ExtractKey(line);
                    if (_dictionary[_currentCategory].ContainsKey(key)) return;
                    _dictionary[_currentCategory].Add(key,
                                                      ExtractValue(srcLine));
                }
                catch
                {
                }
            }
        }

        private bool HasCategory(string s)
        {
            return s.StartsWith("[") && s.Contains("]");
        }

        private bool HasComment(string s)
        {
            return s.StartsWith(";");
        }

        private bool HasKey(string s)
        {
            return s.Contains("=");
        }

        protected string ExtractValue(string s)
        {
            int equIndex = s.IndexOf("=", 0);
            return s.Substring(equIndex + 1, s.Length - equIndex - 1);
        }

        protected string ExtractKey(string s)
        {
            int equIndex = s.IndexOf("=", 0);
            return s.Substring(0, equIndex).Trim();
        }

        /// <summary>
        /// Returns the input unchanged when DateTime.TryParse cannot read it or when reformatting
        /// gives an empty string.
        /// </summary>
        public static string TryConvertDateFormat(string date)
        {
            DateTime dt;
            bool success = DateTime.TryParse(date, out dt);
            if (!success) return date;

            string tr = TryConvertDateFormat(dt);
            if (tr.Length == 0) return date;
            return tr;
        }

        public static string TryConvertDateFormat(DateTime dt)
        {
            // The format comes from section Defaults, key S8, with MM/dd/yyyy as the fallback. A
            // format that ToString rejects produces "", which the string overload turns back into
            // its input.
            string formatString = _getstring("Defaults", "S8", "MM/dd/yyyy");
            try
            {
                return dt.ToString(formatString);
            }
            catch (Exception)
            {
                return "";
            }
        }

        protected string ExtractCategory(string s)
        {
            // The trimmed header starts with "[", so lBrace is 0 and rBrace - 1 is exactly the
            // inner length. For "[app]", lBrace is 0 and rBrace is 4, so Substring(1, 3) gives
            // "app". Text after "]" is ignored.
            int lBrace = s.IndexOf("[", 0);
            int rBrace = s.IndexOf("]", lBrace);

            return s.Substring(lBrace + 1, rBrace - 1).Trim();
        }

        public static string _getstring(string category, string formid, string defaultString)
        {
            return GetInstance().GetString(category, formid, defaultString);
        }

        /// <summary>
        /// When the default starts with "•", the first character of the looked-up text is replaced
        /// by "•". A translation "-Item" becomes "•Item", and a returned default comes back
        /// unchanged.
        /// </summary>
        public static string _getstringBullet(string _category, string id, string defaultString)
        {
            string s = GetInstance().GetString(_category, id, defaultString);

            if (defaultString.StartsWith("•"))
            {
                s = s.Substring(1);
                s = "•" + s;
            }

            return s;
        }

        /// <summary>
        /// When the default starts with "§", the result is made to start with "§". If the text
        /// holds any digit, everything before the first digit is stripped, so "Sec. 12" becomes
        /// "§12". Otherwise only the first character is replaced, so "Xabc" becomes "§abc".
        /// </summary>
        public static string _getstringSectional(string _category, string id, string defaultString)
        {
            var s = GetInstance().GetString(_category, id, defaultString);

            if (defaultString.StartsWith("§"))
            {
                bool hasDigit = s.Any(char.IsDigit);

                if (hasDigit)
                {
                    for (; !string.IsNullOrEmpty(s) && !char.IsDigit(s[0]); s = s.Substring(1)) ;
                }
                else
                {
                    s = s.Substring(1);
                }

                s = "§" + s;
            }

            return s;
        }

        /// <summary>
        /// Each miss (no map yet, no section, no key) is logged through ReportLogger and answered
        /// with defaultString. A stored null value also falls through to the default, but is not
        /// logged.
        /// </summary>
        public string GetString(string category, string id, string defaultString)
        {
            try
            {
                if (_dictionary == null)
                {
                    ReportLogger.Log("IL8NHelper.GetString error: Dictionary was not initalized");
                    return defaultString;
                }

                if (!_dictionary.ContainsKey(category))
                {
                    ReportLogger.Log("IL8NHelper.GetString error: missing category:[" + category + "]");
                    return defaultString;
                }

                if (!_dictionary[category].ContainsKey(id))
                {
                    ReportLogger.Log("IL8NHelper.GetString error: existing category:[" + category + "] missing id:[" + id + "]");
                    return defaultString;
                }

                string returnString = _dictionary[category][id];
                if (returnString != null)
                {
                    if (DEBUG_SHOWCODES) return "     [" + id + "][" + returnString + "]     ";
                    return returnString;
                }
            }
            catch (Exception e)
            {
                // caller can assume defaultString below was returned
                ReportLogger.Log(e);
            }

            if (DEBUG_SHOWCODES) return "    [!!" + id + "]" + defaultString + "     ";
            return defaultString;
        }

    }




}
