/*
 * Builds a landscape Word report, returned as bytes, that groups resultant-set-of-policy data from
 * a SQLite store into policy sets shared by user and computer pairs.
 * GenerateAssessmentDocumentBytes first reads computers and accounts to build display names. For
 * each user it turns the policy rows into a map from policy name to setting, replacing SIDs with
 * account names and decoding raw registry bytes through the NvpValueConvert helpers and the RVT
 * type tables. RSOP.GetTopPolicies then groups identical maps into sets with counts. From those
 * sets the report renders a summary pie chart, a policy-set table, a user-by-set table and one
 * section per variant. The small Add helpers wrap OfficeWordAPIUtil paragraph calls, and the
 * static flags at the bottom switch on extra output.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Sections;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.style;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Principal;
using System.Threading;
using Microsoft.Win32;
using WordColor = Independentsoft.Office.Word.Color;

namespace NetworkAssessment.Reports.SecurityAssessmentReports
{
    /// <summary>
    /// Every member is static, including the switches and colours at the bottom, so the class is
    /// used only through its methods and keeps no per-report instance state.
    /// </summary>
    public class RSOPSettingsReport
    {
        /// <summary>
        /// Produces the whole report in one pass. The database is queried for computers, accounts,
        /// users and policy rows, and each user becomes an RSOP holding its own policy map. The
        /// sets are grouped and then written as summary, tables and variant sections in that order,
        /// and the document is saved to memory. reportSettingsType chooses whether user-scope
        /// policies, computer-scope policies or both feed each map. If anything throws, the
        /// exception is printed and the method still returns whatever the memory stream holds,
        /// which is an empty array when the failure happens before the save.
        /// </summary>
        public static byte[] GenerateAssessmentDocumentBytes(ReportTheme theme, IReportStyle _reportStyle, SQLiteDatabase rsopDb, RSOPReportSettingsType reportSettingsType, string reportName)
        {
            // Paths whose registry type was resolved, mapped to that type; sorted by path so the
            // optional dump lists them alphabetically. Only filled when
            // RSOP_GATHER_KNOWN_UNKNOWN_REGTYPES is true.
            SortedDictionary<string, string> knownRegRootTypes = new SortedDictionary<string, string>();
            // Paths whose type could not be resolved by any rule; entries are added
            // case-insensitively without duplicates and the list is sorted before output.
            List<string> unknownRegRootValues = new List<string>();
            // The saved document ends up here; it is read after the try block so that a failure
            // still returns a byte array instead of throwing.
            MemoryStream mem = new MemoryStream();
            CultureInfo CurrentCulture = Thread.CurrentThread.CurrentCulture;

            try
            {
                OfficeWordAPIUtil officew = new OfficeWordAPIUtil(theme);
                ChartsAndGraphs _ChartsAndGraphs = new ChartsAndGraphs(theme);

                // The document gets the shared margins, section and style definitions before any
                // content, so the headings added later can use the "Heading 1" and "Heading 2"
                // styles.
                WordDocument doc = new WordDocument();
                PageMargins m = OfficeWordAPIUtil.Margins;
                Section section = new Section();
                section.PageMargins = m;
                doc.Body.Section = section;
                doc.StyleDefinitions = OfficeWordAPIUtil.CreateStyles();

                // Every visible string is looked up by the class's category plus a string id, with
                // the English text as fallback when no translation is found.
                string reportCommonName = IL8NHelper._getstring(category, "S1", "Security Assessment");
                string reportCommonNameU = IL8NHelper._getstring(category, "S2", "SECURITY ASSESSMENT");

                // Header, titles and landscape page size are configured on the style object before
                // AddCoverTable, so the cover page uses the report name and orientation set here.
                _reportStyle.HeaderPadding = 81;
                _reportStyle.SetHeadersAndFooters(doc, reportName, reportCommonNameU);
                _reportStyle.ReportName = new List<string> { reportCommonName, reportName };
                _reportStyle.IsLandscape = true;
                doc.Body.Section.PageSize = _reportStyle.GetLandscapePageSize();

                _reportStyle.AddCoverTable(doc);
                OfficeWordAPIUtil.AddPageBreak(doc);

                // Six policy sets are shown individually in tables and in the chart; sets at index
                // six and beyond are folded into "Other" or the Exceptions column.
                int minTermsForTopSixCharts = 6;

                // One RSOP per rsopUser row (plus any entries added by the switches below); every
                // grouping, table and variant section is derived from this list.
                List<RSOP> rsops = new List<RSOP>();
                // Maps a computer id to the name shown in the report; keys compare
                // case-insensitively, so ids differing only in case point to one entry.
                Dictionary<string, string> computerSids = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                DataTable computers = new DataTable();
                rsopDb.GetDataTable("select * from rsopComputer", ref computers);
                bool computerInDifferentDomains = false;
                List<string> computerDomains = new List<string>();
                // First pass collects the distinct domains, case-insensitively, because the naming
                // choice in the second pass depends on knowing them all.
                foreach (DataRow crow in computers.Rows)
                {
                    string dom = SQLiteDatabase.GetStringFromDataRow(crow, "domain");
                    if (!computerDomains.Contains(dom, StringComparer.OrdinalIgnoreCase))
                    {
                        computerDomains.Add(dom);
                    }
                }
                // Example: domains "CORP" and "LAB" give two entries, so names become "CORP\PC1";
                // if every row has "corp" or "CORP" the count is one and the bare "PC1" is used.
                if (computerDomains.Count > 1)
                {
                    computerInDifferentDomains = true;
                }
                foreach (DataRow crow in computers.Rows)
                {
                    // Rows without a computerId column value fall back to their own id, so either
                    // schema shape yields a lookup key.
                    string computerId = SQLiteDatabase.GetStringFromDataRow(crow, "computerId");
                    if (string.IsNullOrEmpty(computerId))
                    {
                        computerId = SQLiteDatabase.GetStringFromDataRow(crow, "id");
                    }
                    string computer = SQLiteDatabase.GetStringFromDataRow(crow, "computer");
                    string domain = SQLiteDatabase.GetStringFromDataRow(crow, "domain");
                    if (computerInDifferentDomains)
                    {
                        // A later row with the same computer id overwrites the earlier name, since
                        // the indexer is used here rather than Add.
                        computerSids[computerId] = domain + "\\" + computer;
                    }
                    else
                    {
                        computerSids[computerId] = computer;
                    }
                }
                // Maps an account SID to "computer\name" so SIDs inside policy values can be shown
                // as readable accounts.
                Dictionary<string, string> userSids = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                DataTable users = new DataTable();
                rsopDb.GetDataTable("select * from rsopAccountData", ref users);
                foreach (DataRow urow in users.Rows)
                {
                    string computerId = SQLiteDatabase.GetStringFromDataRow(urow, "computerId");
                    if (string.IsNullOrEmpty(computerId))
                    {
                        // Same fallback as for computers: the rsopComputerId column is used when
                        // computerId is empty.
                        computerId = SQLiteDatabase.GetStringFromDataRow(urow, "rsopComputerId");
                    }
                    string sid = SQLiteDatabase.GetStringFromDataRow(urow, "sid");
                    string name = SQLiteDatabase.GetStringFromDataRow(urow, "name");
                    string computerName = "";
                    if (computerSids.ContainsKey(computerId))
                    {
                        computerName = computerSids[computerId];
                    }
                    string userAndComputerName = computerName + "\\" + name;
                    // When the same SID appears in several rows, the first row's name is kept and
                    // later ones are ignored.
                    if (!userSids.ContainsKey(sid))
                    {
                        userSids.Add(sid, userAndComputerName);
                    }
                }

                DataTable userrows = new DataTable();
                rsopDb.GetDataTable("select * from rsopUser", ref userrows);

                // Each rsopUser row becomes one RSOP; its id ties it to user-scope policies and
                // its computerId to computer-scope policies in the queries below.
                foreach (DataRow urow in userrows.Rows)
                {
                    string user = SQLiteDatabase.GetStringFromDataRow(urow, "user");

                    string id = SQLiteDatabase.GetStringFromDataRow(urow, "id");
                    string computerId = SQLiteDatabase.GetStringFromDataRow(urow, "computerId");
                    if (string.IsNullOrEmpty(computerId))
                    {
                        computerId = SQLiteDatabase.GetStringFromDataRow(urow, "rsopComputerId");
                    }
                    string computer = "";
                    if (computerSids.ContainsKey(computerId))
                    {
                        computer = computerSids[computerId];
                    }

                    // This map is handed to the RSOP constructor here and then filled through this
                    // variable later in the same iteration, after the policy rows are read.
                    Dictionary<string, string> policyCollections = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                    RSOP rsop = new RSOP(user, computer, policyCollections);
                    rsops.Add(rsop);

                    DataTable data = new DataTable();
                    // Settings reads both user-scope ('u') policies owned by this user row and
                    // computer-scope ('c') policies owned by its computer; User and Computer read
                    // only one scope. Only rsopNvp rows of type 'g' under the matching rsopgpo
                    // rows are returned.
                    if (reportSettingsType == RSOPReportSettingsType.Settings)
                    {
                        // Both ids are spliced into the SQL literal after EscapeSqlValue doubles
                        // any single quote, so an id such as a'b is sent as 'a''b'.
                        rsopDb.GetDataTable("select parentId, name, value from rsopNvp where type = 'g' and parentId in (select id from rsopgpo where rsopPolicyId in (select id from rsoppolicy where (type like 'u' and parentId = '" + EscapeSqlValue(id) + "') or (type like 'c' and parentId = '" + EscapeSqlValue(computerId) + "')))", ref data);
                    }
                    else if (reportSettingsType == RSOPReportSettingsType.User)
                    {
                        rsopDb.GetDataTable("select parentId, name, value from rsopNvp where type = 'g' and parentId in (select id from rsopgpo where rsopPolicyId in (select id from rsoppolicy where (type like 'u' and parentId = '" + EscapeSqlValue(id) + "')))", ref data);
                    }
                    else if (reportSettingsType == RSOPReportSettingsType.Computer)
                    {
                        rsopDb.GetDataTable("select parentId, name, value from rsopNvp where type = 'g' and parentId in (select id from rsopgpo where rsopPolicyId in (select id from rsoppolicy where (type like 'c' and parentId = '" + EscapeSqlValue(computerId) + "')))", ref data);
                    }

                    // Rows sharing a parentId are merged into one NVP, so each entry ends up
                    // holding all the named fields of one policy item.
                    Dictionary<string, NVP> policies = new Dictionary<string, NVP>(StringComparer.OrdinalIgnoreCase);
                    foreach (DataRow prow in data.Rows)
                    {
                        NVP nvp = new NVP();
                        string parentId = SQLiteDatabase.GetStringFromDataRow(prow, "parentId");
                        string name = SQLiteDatabase.GetStringFromDataRow(prow, "name");
                        string value = SQLiteDatabase.GetStringFromDataRow(prow, "value");
                        // SIDs are first replaced from the accounts gathered above; any that
                        // remain are resolved by name lookup, and only then is the IIS AppPool
                        // label added to untouched starred service SIDs.
                        if (value.Contains("S-"))
                        {
                            value = ReplaceSidsWithDictValue(value, userSids);
                        }
                        if (value.Contains("S-"))
                        {
                            value = ReplaceSidsWithReferencedDomainAndName(value);
                        }
                        if (value.Contains("*S-1-5-82"))
                        {
                            value = value.Replace("*S-1-5-82", "IIS AppPool SID: *S-1-5-82");
                        }
                        // Groupname and Members rows get their own keys, for example parentId "17"
                        // becomes "17Groupname" and "17Members", so they do not overwrite each
                        // other's PolicyName and Setting on a shared NVP.
                        string policyId = parentId;
                        if (name.Equals("Groupname"))
                        {
                            policyId += "Groupname";
                        }
                        if (name.Equals("Members"))
                        {
                            policyId += "Members";
                        }
                        // Get-or-create: the first row for a key creates the NVP and later rows
                        // fill more fields of the same object.
                        if (policies.ContainsKey(policyId))
                        {
                            nvp = policies[policyId];
                        }
                        else
                        {
                            policies.Add(policyId, nvp);
                        }
                        // Policy, ValueName and Folder Id all write PolicyName; when one item has
                        // several of them, whichever row arrives last wins.
                        if (name.Equals("Policy"))
                        {
                            nvp.PolicyName = value;
                        }
                        if (name.Equals("Computer Setting"))
                        {
                            nvp.Setting = value;
                        }
                        if (name.Equals("ValueName"))
                        {
                            nvp.PolicyName = value;
                        }
                        // For these two names the row's name becomes the policy name and its value
                        // the setting, which sends them down the direct-setting branch below.
                        if (name.Equals("Groupname"))
                        {
                            nvp.PolicyName = "Groupname";
                            nvp.Setting = value;
                        }
                        if (name.Equals("Members"))
                        {
                            nvp.PolicyName = "Members";
                            nvp.Setting = value;
                        }
                        if (name.Equals("Folder Id"))
                        {
                            nvp.PolicyName = value;
                        }
                        if (name.Equals("Value"))
                        {
                            nvp.Value = value;
                        }
                        if (name.Equals("State"))
                        {
                            nvp.State = value;
                        }
                        if (name.Equals("Primary Computer Evaluation"))
                        {
                            nvp.PrimaryComputerEvaluation = value;
                        }
                        if (name.Equals("InstallationType"))
                        {
                            nvp.InstallationType = value;
                        }
                        if (name.Equals("Grant Type"))
                        {
                            nvp.GrantType = value;
                        }
                        if (name.Equals("Move Type"))
                        {
                            nvp.MoveType = value;
                        }
                        if (name.Equals("Policy Removal"))
                        {
                            nvp.PolicyRemoval = value;
                        }
                        if (name.Equals("Redirecting Group"))
                        {
                            nvp.RedirectingGroup = value;
                        }
                        if (name.Equals("Redirected Path"))
                        {
                            nvp.RedirectedPath = value;
                        }
                        if (name.Equals("Configuration Control"))
                        {
                            nvp.ConfigurationControl = value;
                        }
                    }


                    // Each merged NVP is routed by which fields are filled: a plain setting, a
                    // registry value with state, and independently a folder redirection group.
                    foreach (NVP nvp in policies.Values)
                    {
                        // A failure in any one entry, such as a conversion that throws, drops only
                        // that entry; the remaining policies are still processed.
                        try
                        {
                            // Direct settings are copied as they are, with no decoding.
                            if (nvp.PolicyName.Length > 0 && nvp.Setting.Length > 0)
                            {
                                // If two entries share a policy name, the first one added keeps
                                // its value; every Add into policyCollections below follows the
                                // same first-wins rule.
                                if (!policyCollections.ContainsKey(nvp.PolicyName))
                                {
                                    policyCollections.Add(nvp.PolicyName, nvp.Setting);
                                }
                                else
                                {
                                }
                            }
                            else if (nvp.PolicyName.Length > 0 && nvp.Value.Length > 0 && nvp.State.Length > 0)
                            {
                                // Resolves the registry value type for PolicyName, which decides
                                // how the comma-separated byte list in Value is decoded.
                                bool isKnownType = false;
                                string valueType = "";

                                // Exact path lookup in the RVT table of known paths.
                                if (RVT.knownRegistryPathsAndTypes.ContainsKey(nvp.PolicyName))
                                {
                                    isKnownType = true;
                                    valueType = RVT.knownRegistryPathsAndTypes[nvp.PolicyName];
                                }

                                // The pattern table is checked even after an exact hit, so a
                                // matching start/end pattern overrides the exact type.
                                foreach (KeyValuePair<RVStartEnd, string> startEnds in RVT.knownStartEndRegistryPathsAndTypes)
                                {
                                    if (startEnds.Key.Matches(nvp.PolicyName))
                                    {
                                        isKnownType = true;
                                        valueType = RVT.knownStartEndRegistryPathsAndTypes[startEnds.Key];
                                        break;
                                    }
                                }

                                // When neither table knows the path, the registry of the machine
                                // running this report is probed for a value with the same path to
                                // borrow its kind.
                                if (!isKnownType)
                                {
                                    try
                                    {
                                        // Example: "Software\X\Enabled" splits into key
                                        // "Software\X" and value name "Enabled".
                                        string rpathName = Path.GetDirectoryName(nvp.PolicyName);
                                        string entryName = Path.GetFileName(nvp.PolicyName);

                                        // Hives are tried in a fixed order and the first one where
                                        // the key opens is used, even if a later hive also has it.
                                        RegistryKey regpath = Registry.ClassesRoot.OpenSubKey(rpathName);
                                        if (regpath == null) { regpath = Registry.CurrentConfig.OpenSubKey(rpathName); }
                                        if (regpath == null) { regpath = Registry.CurrentUser.OpenSubKey(rpathName); }
                                        if (regpath == null) { regpath = Registry.LocalMachine.OpenSubKey(rpathName); }
                                        if (regpath == null) { regpath = Registry.PerformanceData.OpenSubKey(rpathName); }
                                        if (regpath == null) { regpath = Registry.Users.OpenSubKey(rpathName); }

                                        if (regpath != null)
                                        {
                                            string[] valueNames = regpath.GetValueNames();
                                            bool entryNameFound = false;
                                            if (valueNames.Contains(entryName))
                                            {
                                                entryNameFound = true;
                                            }
                                            if (entryNameFound)
                                            {
                                                // Only String and DWord kinds mark the type as
                                                // known; every other kind leaves isKnownType false,
                                                // so the guessing code below handles it.
                                                RegistryValueKind regValueType = regpath.GetValueKind(entryName);
                                                if (regValueType == RegistryValueKind.None)
                                                {
                                                }
                                                if (regValueType == RegistryValueKind.Unknown)
                                                {
                                                }
                                                if (regValueType == RegistryValueKind.String)
                                                {
                                                    isKnownType = true;
                                                    valueType = "String";
                                                }
                                                if (regValueType == RegistryValueKind.ExpandString)
                                                {
                                                }
                                                if (regValueType == RegistryValueKind.Binary)
                                                {
                                                }
                                                if (regValueType == RegistryValueKind.DWord)
                                                {
                                                    isKnownType = true;
                                                    valueType = "DWord";
                                                }
                                                if (regValueType == RegistryValueKind.MultiString)
                                                {
                                                }
                                                if (regValueType == RegistryValueKind.QWord)
                                                {
                                                }

                                                // Records the path with its resolved type, which
                                                // stays empty when the value kind was not String or
                                                // DWord.
                                                if (RSOP_GATHER_KNOWN_UNKNOWN_REGTYPES) { if (!knownRegRootTypes.ContainsKey(nvp.PolicyName)) { knownRegRootTypes.Add(nvp.PolicyName, valueType); } }
                                            }
                                            else
                                            {
                                                // No value... Still want to list it as existing though.
                                                try
                                                {
                                                    // When the value name is missing, the full path is
                                                    // tried as a key; if that key opens the entry is
                                                    // treated as a String.
                                                    RegistryKey regpath2 = Registry.ClassesRoot.OpenSubKey(nvp.PolicyName);
                                                    if (regpath2 == null) { regpath2 = Registry.CurrentConfig.OpenSubKey(nvp.PolicyName); }
                                                    if (regpath2 == null) { regpath2 = Registry.CurrentUser.OpenSubKey(nvp.PolicyName); }
                                                    if (regpath2 == null) { regpath2 = Registry.LocalMachine.OpenSubKey(nvp.PolicyName); }
                                                    if (regpath2 == null) { regpath2 = Registry.PerformanceData.OpenSubKey(nvp.PolicyName); }
                                                    if (regpath2 == null) { regpath2 = Registry.Users.OpenSubKey(nvp.PolicyName); }

                                                    if (regpath2 != null)
                                                    {
                                                        RegistryValueKind regValueType = regpath2.GetValueKind("");
                                                        isKnownType = true;
                                                        valueType = "String";
                                                    }
                                                }
                                                catch (Exception)
                                                {
                                                }
                                            }

                                        }
                                    }
                                    catch (Exception)
                                    {
                                    }
                                }

                                // Holds the decoded value text that is prefixed with the state
                                // below.
                                string valuename = "";
                                if (isKnownType)
                                {
                                    // Known types go through NvpValueConvert, which yields the
                                    // DWord as decimal text or the decoded ASCII string.
                                    valuename = NvpValueConvert(nvp.Value, valueType);
                                }
                                else
                                {
                                    // Not a known type so let's try to guess.
                                    bool known = false;

                                    // This repeat lookup compares case-insensitively, so a path
                                    // that differs only in letter case from a table entry can
                                    // still be decoded with its listed type.
                                    if (RVT.knownRegistryPathsAndTypes.Keys.Contains(nvp.PolicyName, StringComparer.OrdinalIgnoreCase))
                                    {
                                        // Just in case fallthru didn't work.
                                        valueType = RVT.knownRegistryPathsAndTypes[nvp.PolicyName];
                                        valuename = NvpValueConvert(nvp.Value, valueType);
                                        known = true;
                                    }
                                    else
                                    {
                                        foreach (KeyValuePair<RVStartEnd, string> startEnds in RVT.knownStartEndRegistryPathsAndTypes)
                                        {
                                            if (startEnds.Key.Matches(nvp.PolicyName))
                                            {
                                                known = true;
                                                valueType = RVT.knownStartEndRegistryPathsAndTypes[startEnds.Key];
                                                break;
                                            }
                                        }
                                    }

                                    if (known)
                                    {
                                        // Nothing else needed. Done above.
                                    }
                                    else
                                    {
                                        // Unresolved paths are recorded for the optional dump
                                        // before the value is guessed.
                                        if (RSOP_GATHER_KNOWN_UNKNOWN_REGTYPES) { if (!unknownRegRootValues.Contains(nvp.PolicyName, StringComparer.OrdinalIgnoreCase)) { unknownRegRootValues.Add(nvp.PolicyName); } }
                                        // Data guessing code
                                        string[] guessTypeArray = nvp.Value.Split(new char[] { ',' });
                                        // The default guess decodes the bytes as printable ASCII;
                                        // for example "72,105,0" becomes "Hi".
                                        valuename = NvpValueConvertString(nvp.Value);
                                        int validASCIIcount = GetNvpValueValidAsciiCount(nvp.Value);

                                        bool hasStartEndMatch = false;
                                        foreach (RVStartEnd startend in GetKnownStartEndRegistryPathsOfType("String"))
                                        {
                                            if (startend.Matches(nvp.PolicyName))
                                            {
                                                hasStartEndMatch = true;
                                                break;
                                            }
                                        }

                                        // Exactly four comma-separated parts are read as a DWord
                                        // unless the path is listed or patterned as String:
                                        // "1,0,0,0" becomes "1" rather than an empty string of
                                        // unprintable characters.
                                        if (guessTypeArray.Length == 4 && !GetKnownRegistryPathsOfType("String").Contains(nvp.PolicyName, StringComparer.OrdinalIgnoreCase) && !hasStartEndMatch)
                                        {
                                            valuename = NvpValueConvertDWord(nvp.Value) + ""; // Number vs string 
                                        }
                                    }
                                }

                                // The state prefixes the value unless it is "Enabled": State
                                // "Disabled" with value "0" becomes "Disabled 0", while "Enabled"
                                // with "0" becomes just "0".
                                string enabled = nvp.State + " ";
                                if (nvp.State.Equals("Enabled"))
                                {
                                    enabled = "";
                                }
                                string role = enabled + valuename;
                                if (!policyCollections.ContainsKey(nvp.PolicyName))
                                {
                                    policyCollections.Add(nvp.PolicyName, role);
                                }
                                else
                                {
                                }
                            }

                            // This check is independent of the branches above and needs all nine
                            // folder redirection fields; each field becomes its own entry keyed by
                            // PolicyName plus a suffix, for example "Docs Grant Type".
                            if (nvp.PolicyName.Length > 0 && nvp.PrimaryComputerEvaluation.Length > 0 &&
                                nvp.InstallationType.Length > 0 && nvp.GrantType.Length > 0 && nvp.MoveType.Length > 0 &&
                                nvp.PolicyRemoval.Length > 0 && nvp.RedirectingGroup.Length > 0 &&
                                nvp.RedirectedPath.Length > 0 && nvp.ConfigurationControl.Length > 0)
                            {
                                if (!policyCollections.ContainsKey(nvp.PolicyName + " Folder Id"))
                                    policyCollections.Add(nvp.PolicyName + " Folder Id", nvp.PolicyName);
                                else
                                {
                                }
                                if (!policyCollections.ContainsKey(nvp.PolicyName + " Primary Computer Evaluation"))
                                    policyCollections.Add(nvp.PolicyName + " Primary Computer Evaluation", nvp.PrimaryComputerEvaluation);
                                else
                                {
                                }
                                if (!policyCollections.ContainsKey(nvp.PolicyName + " InstallationType"))
                                    policyCollections.Add(nvp.PolicyName + " InstallationType", nvp.InstallationType);
                                else
                                {
                                }
                                if (!policyCollections.ContainsKey(nvp.PolicyName + " Grant Type"))
                                    policyCollections.Add(nvp.PolicyName + " Grant Type", nvp.GrantType);
                                else
                                {
                                }
                                if (!policyCollections.ContainsKey(nvp.PolicyName + " Move Type"))
                                    policyCollections.Add(nvp.PolicyName + " Move Type", nvp.MoveType);
                                else
                                {
                                }
                                if (!policyCollections.ContainsKey(nvp.PolicyName + " Policy Removal"))
                                    policyCollections.Add(nvp.PolicyName + " Policy Removal", nvp.PolicyRemoval);
                                else
                                {
                                }
                                if (!policyCollections.ContainsKey(nvp.PolicyName + " Redirecting Group"))
                                    policyCollections.Add(nvp.PolicyName + " Redirecting Group", nvp.RedirectingGroup);
                                else
                                {
                                }
                                if (!policyCollections.ContainsKey(nvp.PolicyName + " Redirected Path"))
                                    policyCollections.Add(nvp.PolicyName + " Redirected Path", nvp.RedirectedPath);
                                else
                                {
                                }
                                if (!policyCollections.ContainsKey(nvp.PolicyName + " Configuration Control"))
                                    policyCollections.Add(nvp.PolicyName + " Configuration Control", nvp.ConfigurationControl);
                                else
                                {
                                }
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }
                }

                // When switched on, writes the resolved and unresolved paths into the document as
                // assignment lines in the RVT table's own format.
                if (RSOP_GATHER_KNOWN_UNKNOWN_REGTYPES)
                {
                    AddPara(doc, "//Known Registry Values and Types");
                    foreach (KeyValuePair<string, string> kvp in knownRegRootTypes)
                    {
                        // Example line: knownRegistryPathsAndTypes[@"Software\X\Enabled"] =
                        // followed by the name RVT.GetRVTVariableName gives for the type.
                        AddPara(doc, "knownRegistryPathsAndTypes[@\"" + kvp.Key + "\"] = " + RVT.GetRVTVariableName(kvp.Value) + ";");
                    }
                    AddEmptyPara(doc);
                    AddPara(doc, "//Unknown Registry Value Types");
                    unknownRegRootValues.Sort();
                    foreach (string s in unknownRegRootValues)
                    {
                        AddPara(doc, "knownRegistryPathsAndTypes[@\"" + s + "\"] = RVT.InsertTypeHere;");
                    }
                }

                // Appends eleven hard-coded entries across two user names so the grouping and
                // variant sections have several overlapping sets.
                if (RSOP_FAKE_DATA)
                {
                    rsops.Add(new RSOP("userone", "Windows95Machine", new Dictionary<string, string> { { "Can Commit to Repository", "y" }, { "Can Delete Network", "y" }, { "Can Delete Repository", "y" }, { "Can Format C:", "y" } }));
                    rsops.Add(new RSOP("userone", "HomeMachine", new Dictionary<string, string> { { "Can Commit to Repository", "n" }, { "Can Delete Network", "n" }, { "Can Delete Repository", "n" }, { "Can Format C:", "n" } }));
                    rsops.Add(new RSOP("userone", "WorkMachine", new Dictionary<string, string> { { "Can Commit to Repository", "y" }, { "Can Delete Network", "y" }, { "Can Delete Repository", "y" }, { "Can Format C:", "y" } }));
                    rsops.Add(new RSOP("userone", "WorkMachine2", new Dictionary<string, string> { { "Can Commit to Repository", "y" }, { "Can Delete Network", "y" }, { "Can Delete Repository", "y" }, { "Can Format C:", "n" } }));
                    rsops.Add(new RSOP("userone", "WorkMachine3", new Dictionary<string, string> { { "Can Commit to Repository", "y" }, { "Can Delete Network", "n" }, { "Can Delete Repository", "y" }, { "Can Format C:", "y" } }));
                    rsops.Add(new RSOP("userone", "WorkMachine4", new Dictionary<string, string> { { "Can Commit to Repository", "y" }, { "Can Delete Network", "y" }, { "Can Delete Repository", "n" }, { "Can Format C:", "y" } }));
                    rsops.Add(new RSOP("userone", "WorkMachine5", new Dictionary<string, string> { { "Can Commit to Repository", "n" }, { "Can Delete Network", "y" }, { "Can Delete Repository", "y" }, { "Can Format C:", "y" } }));
                    rsops.Add(new RSOP("userone", "WorkMachine6", new Dictionary<string, string> { { "Can Commit to Repository", "y" }, { "Can Delete Network", "n" }, { "Can Delete Repository", "y" }, { "Can Format C:", "n" } }));
                    rsops.Add(new RSOP("userone", "WorkMachine7", new Dictionary<string, string> { { "Can Commit to Repository", "y" }, { "Can Delete Network", "n" }, { "Can Delete Repository", "n" }, { "Can Format C:", "n" } }));
                    rsops.Add(new RSOP("usertwo", "Windows95Machine", new Dictionary<string, string> { { "Can Commit to Repository", "y" }, { "Can Delete Network", "y" }, { "Can Delete Repository", "y" }, { "Can Format C:", "y" } }));
                    rsops.Add(new RSOP("usertwo", "HomeMachine", new Dictionary<string, string> { { "Can Commit to Repository", "n" }, { "Can Delete Network", "n" }, { "Can Delete Repository", "n" }, { "Can Format C:", "n" } }));
                }

                // Each key is a complete policy map and its value the number of RSOP entries with
                // that exact map; all later sections enumerate this dictionary in the order
                // GetTopPolicies returns it.
                Dictionary<Dictionary<string, string>, int> policyTypes = RSOP.GetTopPolicies(rsops);

                // When switched on, lists every set with its count, its sorted "name value" lines
                // and the user/computer pairs that carry it.
                if (RSOP_TEST_CODE)
                {
                    // SAMPLE TEST CODE
                    int count = 1;
                    foreach (KeyValuePair<Dictionary<string, string>, int> kvp in policyTypes)
                    {
                        OfficeWordAPIUtil.AddParagraph(doc, "Set " + count + " Occurrences: " + kvp.Value, HorizontalAlignmentType.Left, false, false, false);
                        List<string> sortedpolicy = new List<string>();
                        foreach (KeyValuePair<string, string> kvp2 in kvp.Key)
                        {
                            sortedpolicy.Add(kvp2.Key + " " + kvp2.Value + " ");
                        }
                        sortedpolicy.Sort();
                        foreach (string s in sortedpolicy)
                        {
                            OfficeWordAPIUtil.AddParagraph(doc, s, HorizontalAlignmentType.Left, false, false, false);
                        }
                        OfficeWordAPIUtil.AddParagraph(doc, "Computers:", HorizontalAlignmentType.Left, false, false, false);
                        List<string> computerNames = RSOP.GetUsersComputersMatchingPolicySorted(kvp.Key, rsops);
                        foreach (string s in computerNames)
                        {
                            OfficeWordAPIUtil.AddParagraph(doc, s, HorizontalAlignmentType.Left, false, false, false);
                        }

                        count++;
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    }
                }

                AddH1Return(doc, IL8NHelper._getstring(category, "S26", "Summary"));
                AddPara(doc, IL8NHelper._getstring(category, "S27", "This report analyzes the various Resultant Sets of Policy (RSOP) based on user settings on computers in the environment and helps point out commonalities in the sets and which users / computer combinations have the configurations applied."));

                Bitmap chart = null;
                // Borders around the chart legend are drawn only for the transparent 3D chart
                // style.
                bool drawBorders = _reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D;

                // The first six sets get their own slices labelled "Policy Set 1" to "Policy Set
                // 6"; every later set is summed into one "Other" slice. With nine sets, sets 7 to
                // 9 add up to Other.
                Dictionary<string, int> policysetincidences = new Dictionary<string, int>();
                int others = 0;
                int count2 = 1;
                foreach (KeyValuePair<Dictionary<string, string>, int> kvp in policyTypes)
                {
                    if (count2 < 7)
                    {
                        policysetincidences[IL8NHelper._getstring(category, "S20", "Policy Set ") + count2] = kvp.Value;
                    }
                    else
                    {
                        others += kvp.Value;
                    }
                    count2++;
                }
                // The Other slice is added only when at least seven sets exist, so no empty slice
                // appears.
                if (others > 0)
                {
                    policysetincidences.Add(IL8NHelper._getstring(category, "S19", "Other "), others);
                }

                string chartTitle = IL8NHelper._getstring(category, "S8", "Policy Set Utilization");
                string chartColName = "";

                // Each chart quality picks a chart builder; any quality other than these three
                // leaves chart null, so no chart or legend is written.
                if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
                {
                    chart = ChartsAndGraphs.PieChartTopSix(policysetincidences, chartTitle, chartColName);
                }
                else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
                {
                    chart = ChartsAndGraphs.PieChartTopSixBigger(policysetincidences, chartTitle, chartColName, false, new ChartSettings(ChartSettings.GetAlphaValue(theme.ChartTransparencyPercent)));
                }
                else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
                {
                    chart = ChartsAndGraphs.PieChartTopSixBigger(policysetincidences, chartTitle, chartColName, true, new ChartSettings(ChartSettings.GetAlphaValue(theme.ChartTransparencyPercent)));
                }

                if (chart != null)
                {
                    AddEmptyPara(doc);
                    ChartsAndGraphs.PieChartLegendTableTopSix(chart, policysetincidences, doc, chartTitle, drawBorders, new ChartSettings(ChartSettings.GetAlphaValue(theme.ChartTransparencyPercent)));
                }

                OfficeWordAPIUtil.AddPageBreak(doc);





                AddH1Return(doc, IL8NHelper._getstring(category, "S5", "Policy Sets"));
                AddPara(doc, IL8NHelper._getstring(category, "S6", "A policy set represents a common set of policy settings that are shared by multiple users and computer combinations. The color coding in the table below helps you quickly identify similarities between policy sets."));
                AddEmptyPara(doc);

                Table policyTable = OfficeWordAPIUtil.BasicTable();

                // One label column plus one column per set, capped at seven: three sets give 4
                // columns, ten sets give 7.
                int cols = 0;
                cols = policyTypes.Count + 1;
                if (cols > minTermsForTopSixCharts + 1) { cols = minTermsForTopSixCharts + 1; } // Only show the top 6 in the column list
                if (cols > 7) { cols = 7; } // We also can't show anything higher than 7 in a Word document.
                bool noPolicies = false;
                // An empty set list ends the report early here, so the width arrays and ElementAt
                // calls below always have at least one set to work with.
                if (policyTypes == null) { noPolicies = true; }
                if (policyTypes != null)
                {
                    if (policyTypes.Count == 0)
                    {
                        noPolicies = true;
                    }
                }

                // Saves and returns the document with its cover, summary and chart followed by a
                // single "No Policies Detected." line.
                if (noPolicies)
                {
                    doc.Body.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S23", "No Policies Detected."), HorizontalAlignmentType.Left, false, true, false));
                    doc.Save(mem);
                    byte[] docResult = mem.ToArray();
                    return docResult;
                }

                // Each width list sums to 100 and gives the label column half the width (40 at
                // seven columns); column counts are always 2 to 7 here because a count of zero
                // sets returned above.
                int[] colWidths = null;
                if (cols == 1) { }
                if (cols == 2) { colWidths = new int[] { 50, 50 }; }
                if (cols == 3) { colWidths = new int[] { 50, 25, 25 }; }
                if (cols == 4) { colWidths = new int[] { 50, 17, 17, 16 }; }
                if (cols == 5) { colWidths = new int[] { 50, 13, 13, 12, 12 }; }
                if (cols == 6) { colWidths = new int[] { 50, 10, 10, 10, 10, 10 }; }
                if (cols == 7) { colWidths = new int[] { 40, 10, 10, 10, 10, 10, 10 }; }

                // Column, counted from the label column as 0, where the "Policy Sets" caption sits
                // so it appears near the middle of the set columns: column 3 of 7, column 2 of 4.
                int highLightColNumber = 1; //1-index
                if (cols == 4) { highLightColNumber = 2; }
                if (cols == 5) { highLightColNumber = 2; }
                if (cols == 6) { highLightColNumber = 3; }
                if (cols == 7) { highLightColNumber = 3; }

                // Two header rows form the table heading: the first carries the captions with only
                // outer borders, the second numbers the set columns.
                Paragraph firstRowParagraph = new Paragraph();
                firstRowParagraph.Add(new Run(IL8NHelper._getstring(category, "S4", "Policy Setting")));
                Cell firstRowParagraphCell = OfficeWordAPIUtil.CreateCellBold(firstRowParagraph, colWidths[0]);
                firstRowParagraphCell.Shading = new Shading(ShadingPattern.Clear);
                firstRowParagraphCell.Shading.BackgroundColor = grayIOWColor;
                firstRowParagraphCell.TopBorder = new TopBorder(StandardBorderStyle.Single);
                firstRowParagraphCell.TopBorder.Color = OfficeWordAPIUtil.Black;
                firstRowParagraphCell.RightBorder = new RightBorder(StandardBorderStyle.Single);
                firstRowParagraphCell.RightBorder.Color = OfficeWordAPIUtil.Black;
                firstRowParagraphCell.LeftBorder = new LeftBorder(StandardBorderStyle.Single);
                firstRowParagraphCell.LeftBorder.Color = OfficeWordAPIUtil.Black;
                firstRowParagraphCell.TopMarginException = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Nil, 50);
                firstRowParagraphCell.BottomMarginException = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Nil, 50);
                firstRowParagraphCell.RightMarginException = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Nil, 50);
                firstRowParagraphCell.LeftMarginException = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Nil, 50);
                Row policyRow1 = new Row();
                policyRow1.Add(firstRowParagraphCell);
                // The set cells of the first row have top borders only, and just the last one adds
                // a right border, so the caption reads as one band across all set columns.
                for (int col = 1; col < cols; col++)
                {
                    Paragraph itemParagraph = new Paragraph();
                    if (col == highLightColNumber)
                    {
                        itemParagraph = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S5", "Policy Sets"), HorizontalAlignmentType.Left, false, false, false);
                    }
                    else
                    {
                        itemParagraph = new Paragraph();
                    }
                    Cell itemParagraphCell = OfficeWordAPIUtil.CreateCellBold(itemParagraph, colWidths[col]);
                    itemParagraphCell.Shading = new Shading(ShadingPattern.Clear);
                    itemParagraphCell.Shading.BackgroundColor = grayIOWColor;
                    itemParagraphCell.TopBorder = new TopBorder(StandardBorderStyle.Single);
                    itemParagraphCell.TopBorder.Color = OfficeWordAPIUtil.Black;
                    itemParagraphCell.TopMarginException = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Nil, 50);
                    itemParagraphCell.BottomMarginException = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Nil, 50);
                    itemParagraphCell.RightMarginException = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Nil, 50);
                    itemParagraphCell.LeftMarginException = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Nil, 50);
                    if (col == cols - 1)
                    {
                        itemParagraphCell.RightBorder = new RightBorder(StandardBorderStyle.Single);
                        itemParagraphCell.RightBorder.Color = OfficeWordAPIUtil.Black;
                    }
                    policyRow1.Add(itemParagraphCell);
                }
                // Both heading rows are marked as non-repeating, so Word does not repeat them on
                // later pages.
                policyRow1.Header = Independentsoft.Office.ExtendedBoolean.False;
                policyTable.Add(policyRow1);

                Paragraph firstRowParagraph2 = new Paragraph();
                Cell firstRowParagraph2Cell = OfficeWordAPIUtil.CreateCellBold(firstRowParagraph2, colWidths[0]);
                firstRowParagraph2Cell.Shading = new Shading(ShadingPattern.Clear);
                firstRowParagraph2Cell.Shading.BackgroundColor = grayIOWColor;
                firstRowParagraph2Cell.RightBorder = new RightBorder(StandardBorderStyle.Single);
                firstRowParagraph2Cell.RightBorder.Color = OfficeWordAPIUtil.Black;
                firstRowParagraph2Cell.BottomBorder = new BottomBorder(StandardBorderStyle.Single);
                firstRowParagraph2Cell.BottomBorder.Color = OfficeWordAPIUtil.Black;
                firstRowParagraph2Cell.LeftBorder = new LeftBorder(StandardBorderStyle.Single);
                firstRowParagraph2Cell.LeftBorder.Color = OfficeWordAPIUtil.Black;
                firstRowParagraph2Cell.TopMarginException = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Nil, 50);
                firstRowParagraph2Cell.BottomMarginException = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Nil, 50);
                firstRowParagraph2Cell.RightMarginException = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Nil, 50);
                firstRowParagraph2Cell.LeftMarginException = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Nil, 50);
                Row policyRow2 = new Row();
                policyRow2.Add(firstRowParagraph2Cell);
                for (int col = 1; col < cols; col++)
                {
                    Paragraph tempParagraph = new Paragraph();
                    tempParagraph.HorizontalTextAlignment = HorizontalAlignmentType.Center;
                    // The second heading row numbers the set columns 1 to cols-1, matching the
                    // "Policy Set N" labels used in the chart and variant sections.
                    Run number = new Run(col.ToString());
                    tempParagraph.Add(number);
                    Cell itemParagraphCell = OfficeWordAPIUtil.CreateCellBold(tempParagraph, colWidths[col]);
                    itemParagraphCell.Shading = new Shading(ShadingPattern.Clear);
                    itemParagraphCell.Shading.BackgroundColor = grayIOWColor;
                    itemParagraphCell.TopBorder = new TopBorder(StandardBorderStyle.Single);
                    itemParagraphCell.TopBorder.Color = OfficeWordAPIUtil.Black;
                    itemParagraphCell.RightBorder = new RightBorder(StandardBorderStyle.Single);
                    itemParagraphCell.RightBorder.Color = OfficeWordAPIUtil.Black;
                    itemParagraphCell.BottomBorder = new BottomBorder(StandardBorderStyle.Single);
                    itemParagraphCell.BottomBorder.Color = OfficeWordAPIUtil.Black;
                    itemParagraphCell.LeftBorder = new LeftBorder(StandardBorderStyle.Single);
                    itemParagraphCell.LeftBorder.Color = OfficeWordAPIUtil.Black;
                    itemParagraphCell.TopMarginException = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Nil, 50);
                    itemParagraphCell.BottomMarginException = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Nil, 50);
                    itemParagraphCell.RightMarginException = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Nil, 50);
                    itemParagraphCell.LeftMarginException = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Nil, 50);
                    policyRow2.Add(itemParagraphCell);
                }
                policyRow2.Header = Independentsoft.Office.ExtendedBoolean.False;
                policyTable.Add(policyRow2);

                // One row per distinct policy name across all entries, filled with that policy's
                // value in each shown set.
                List<string> sortedPolicies = RSOP.GetUniquePolicyNamesSorted(rsops);
                for (int i = 0; i < sortedPolicies.Count; i++)
                {
                    List<string> tempCols = new List<string>();
                    tempCols.Add(sortedPolicies[i]);
                    int tempColCount = 0;
                    foreach (KeyValuePair<Dictionary<string, string>, int> kvp in policyTypes)
                    {
                        // Stops once the row has the label plus one cell per shown set, so sets
                        // beyond the sixth never add cells.
                        if (tempCols.Count == cols)
                        {
                            break;
                        }
                        if (kvp.Key.ContainsKey(sortedPolicies[i]))
                        {
                            tempCols.Add(kvp.Key[sortedPolicies[i]]); // One column for each are not "Exceptions"
                            tempColCount++;
                        }
                        else
                        {
                            // A set without this policy gets an empty cell, keeping cells aligned
                            // with the set columns.
                            tempCols.Add(""); // One column for each are not "Exceptions"
                            tempColCount++;
                        }
                    }

                    // Don't show rows without data
                    bool value = false;
                    // A row is written only when at least one shown set has a non-empty value;
                    // policies found only in later sets are left out.
                    if (tempCols.Count > 1)
                    {
                        for (int j = 1; j < tempCols.Count; j++)
                        {
                            if (tempCols[j].Length > 0)
                            {
                                value = true;
                                break;
                            }
                        }
                    }
                    if (value)
                    {
                        // The light top-six colour map is passed with the values to the row
                        // builder that colours cells by matching value.
                        Row policyRow = OfficeWordAPIUtil.CreateBoxedRowFirstCellLeftAlignRestCenterColorsForMatching(tempCols, colWidths, ChartsAndGraphs.TopSixColorMapLight());
                        policyTable.Add(policyRow);
                    }

                }

                // Two footer rows give, for each shown set, its share of all instances and its raw
                // count.
                int countPolicy = 0;
                List<string> cols2 = new List<string>();
                List<string> cols3 = new List<string>();
                int rowCount = 0;
                decimal rowPct = 0;
                cols2.Add(IL8NHelper._getstring(category, "S7", "Utilization"));
                cols3.Add(IL8NHelper._getstring(category, "S21", "Instances"));
                int policySetCount = RSOP.GetUniquePolicySetsTotal(policyTypes);
                foreach (int pt in policyTypes.Values)
                {
                    if (countPolicy == cols - 1) { break; } // Only fill in so many columns
                    // Example: a set with 3 instances out of 12 gives 25, printed as "25%"; 1 of 3
                    // prints "33.3%" because of the one-decimal format.
                    decimal pct = (decimal)(100 * pt) / (decimal)policySetCount;
                    cols2.Add(pct.ToString("0.#") + "%");
                    rowPct += pct;
                    cols3.Add(pt.ToString());
                    rowCount += pt;
                    countPolicy++;
                }

                // Footer rows use the gray header shading with their first cell left-aligned and
                // the rest centred.
                Row BoxedRow2 = OfficeWordAPIUtil.CreateBoxedRowFirstCellLeftAlignRestCenter(cols2, colWidths, grayIOWColor, true);
                policyTable.Add(BoxedRow2);
                Row BoxedRow3 = OfficeWordAPIUtil.CreateBoxedRowFirstCellLeftAlignRestCenter(cols3, colWidths, grayIOWColor, true);
                policyTable.Add(BoxedRow3);
                doc.Body.Add(policyTable);
                OfficeWordAPIUtil.AddPageBreak(doc);

                AddH1Return(doc, IL8NHelper._getstring(category, "S8", "Policy Set Utilization"));
                AddParaReturn(doc, IL8NHelper._getstring(category, "S9", "The policy set utilization table shows which policy sets are in use by each user and on which corresponding computers.  Only computers that a user logs into are shown in policy set utilization table."));

                Table userComputerTable = OfficeWordAPIUtil.BasicTable();

                int userPolicyCols = 0;
                // One more column than the policy-set table, for the Exceptions column, capped at
                // eight.
                userPolicyCols = cols + 1;
                int[] userPolicyColWidths = null;
                // As above, each width list sums to 100; with no label column to favour, the
                // columns are near-equal.
                if (userPolicyCols > 8) { userPolicyCols = 8; }
                if (userPolicyCols == 1) { }
                if (userPolicyCols == 2) { userPolicyColWidths = new int[] { 50, 50 }; }
                if (userPolicyCols == 3) { userPolicyColWidths = new int[] { 34, 33, 33 }; }
                if (userPolicyCols == 4) { userPolicyColWidths = new int[] { 25, 25, 25, 25 }; }
                if (userPolicyCols == 5) { userPolicyColWidths = new int[] { 20, 20, 20, 20, 20 }; }
                if (userPolicyCols == 6) { userPolicyColWidths = new int[] { 17, 17, 17, 17, 16, 16 }; }
                if (userPolicyCols == 7) { userPolicyColWidths = new int[] { 15, 15, 14, 14, 14, 14, 14 }; }
                if (userPolicyCols == 8) { userPolicyColWidths = new int[] { 13, 13, 13, 13, 12, 12, 12, 12 }; }

                // Caption position for the user table, chosen the same way as for the policy-set
                // table.
                int userHighLightColNumber = 1; //1-index
                if (userPolicyCols == 4) { userHighLightColNumber = 2; }
                if (userPolicyCols == 5) { userHighLightColNumber = 2; }
                if (userPolicyCols == 6) { userHighLightColNumber = 3; }
                if (userPolicyCols == 7) { userHighLightColNumber = 3; }
                if (userPolicyCols == 8) { userHighLightColNumber = 4; }

                Paragraph userTitleParagraph = new Paragraph();
                userTitleParagraph.Add(new Run(IL8NHelper._getstring(category, "S10", "User")));
                Cell userTitleParagraphCell = OfficeWordAPIUtil.CreateCellBold(userTitleParagraph, userPolicyColWidths[0]);
                userTitleParagraphCell.Shading = new Shading(ShadingPattern.Clear);
                userTitleParagraphCell.Shading.BackgroundColor = grayIOWColor;
                userTitleParagraphCell.TopBorder = new TopBorder(StandardBorderStyle.Single);
                userTitleParagraphCell.TopBorder.Color = OfficeWordAPIUtil.Black;
                userTitleParagraphCell.RightBorder = new RightBorder(StandardBorderStyle.Single);
                userTitleParagraphCell.RightBorder.Color = OfficeWordAPIUtil.Black;
                userTitleParagraphCell.LeftBorder = new LeftBorder(StandardBorderStyle.Single);
                userTitleParagraphCell.LeftBorder.Color = OfficeWordAPIUtil.Black;
                userTitleParagraphCell.TopMarginException = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Nil, 50);
                userTitleParagraphCell.BottomMarginException = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Nil, 50);
                userTitleParagraphCell.RightMarginException = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Nil, 50);
                userTitleParagraphCell.LeftMarginException = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Nil, 50);
                Row userPolicyRow1 = new Row();
                userPolicyRow1.Add(userTitleParagraphCell);
                for (int col = 1; col < userPolicyCols; col++)
                {
                    Paragraph itemParagraph = new Paragraph();
                    if (col == userHighLightColNumber)
                    {
                        itemParagraph = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S5", "Policy Sets"), HorizontalAlignmentType.Left, false, false, false);
                    }
                    else
                    {
                        itemParagraph = new Paragraph();
                    }
                    Cell itemParagraphCell = OfficeWordAPIUtil.CreateCellBold(itemParagraph, userPolicyColWidths[col]);
                    itemParagraphCell.Shading = new Shading(ShadingPattern.Clear);
                    itemParagraphCell.Shading.BackgroundColor = grayIOWColor;
                    itemParagraphCell.TopBorder = new TopBorder(StandardBorderStyle.Single);
                    itemParagraphCell.TopBorder.Color = OfficeWordAPIUtil.Black;
                    itemParagraphCell.TopMarginException = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Nil, 50);
                    itemParagraphCell.BottomMarginException = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Nil, 50);
                    itemParagraphCell.RightMarginException = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Nil, 50);
                    itemParagraphCell.LeftMarginException = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Nil, 50);
                    if (col == userPolicyCols - 1)
                    {
                        itemParagraphCell.RightBorder = new RightBorder(StandardBorderStyle.Single);
                        itemParagraphCell.RightBorder.Color = OfficeWordAPIUtil.Black;
                    }
                    userPolicyRow1.Add(itemParagraphCell);
                }
                userPolicyRow1.Header = Independentsoft.Office.ExtendedBoolean.False;
                userComputerTable.Add(userPolicyRow1);

                Paragraph userTitleParagraph2 = new Paragraph();
                Cell userTitleParagraph2Cell = OfficeWordAPIUtil.CreateCellBold(userTitleParagraph2, userPolicyColWidths[0]);
                userTitleParagraph2Cell.Shading = new Shading(ShadingPattern.Clear);
                userTitleParagraph2Cell.Shading.BackgroundColor = grayIOWColor;
                userTitleParagraph2Cell.RightBorder = new RightBorder(StandardBorderStyle.Single);
                userTitleParagraph2Cell.RightBorder.Color = OfficeWordAPIUtil.Black;
                userTitleParagraph2Cell.BottomBorder = new BottomBorder(StandardBorderStyle.Single);
                userTitleParagraph2Cell.BottomBorder.Color = OfficeWordAPIUtil.Black;
                userTitleParagraph2Cell.LeftBorder = new LeftBorder(StandardBorderStyle.Single);
                userTitleParagraph2Cell.LeftBorder.Color = OfficeWordAPIUtil.Black;
                userTitleParagraph2Cell.TopMarginException = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Nil, 50);
                userTitleParagraph2Cell.BottomMarginException = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Nil, 50);
                userTitleParagraph2Cell.RightMarginException = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Nil, 50);
                userTitleParagraph2Cell.LeftMarginException = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Nil, 50);
                Row userPolicyRow2 = new Row();
                userPolicyRow2.Add(userTitleParagraph2Cell);
                for (int col = 1; col < userPolicyCols; col++)
                {
                    Paragraph tempParagraph = new Paragraph();
                    tempParagraph.HorizontalTextAlignment = HorizontalAlignmentType.Center;
                    Run number = new Run(col.ToString());
                    // The last numbered column is relabelled "Exceptions", so with six sets the
                    // headings read 1 to 6 then Exceptions.
                    if (col == userPolicyCols - 1)
                    {
                        number = new Run(IL8NHelper._getstring(category, "S11", "Exceptions"));
                    }
                    tempParagraph.Add(number);
                    Cell itemParagraphCell = OfficeWordAPIUtil.CreateCellBold(tempParagraph, userPolicyColWidths[col]);
                    itemParagraphCell.Shading = new Shading(ShadingPattern.Clear);
                    itemParagraphCell.Shading.BackgroundColor = grayIOWColor;
                    itemParagraphCell.TopBorder = new TopBorder(StandardBorderStyle.Single);
                    itemParagraphCell.TopBorder.Color = OfficeWordAPIUtil.Black;
                    itemParagraphCell.RightBorder = new RightBorder(StandardBorderStyle.Single);
                    itemParagraphCell.RightBorder.Color = OfficeWordAPIUtil.Black;
                    itemParagraphCell.BottomBorder = new BottomBorder(StandardBorderStyle.Single);
                    itemParagraphCell.BottomBorder.Color = OfficeWordAPIUtil.Black;
                    itemParagraphCell.LeftBorder = new LeftBorder(StandardBorderStyle.Single);
                    itemParagraphCell.LeftBorder.Color = OfficeWordAPIUtil.Black;
                    itemParagraphCell.TopMarginException = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Nil, 50);
                    itemParagraphCell.BottomMarginException = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Nil, 50);
                    itemParagraphCell.RightMarginException = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Nil, 50);
                    itemParagraphCell.LeftMarginException = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Nil, 50);
                    userPolicyRow2.Add(itemParagraphCell);
                }
                userPolicyRow2.Header = Independentsoft.Office.ExtendedBoolean.False;
                userComputerTable.Add(userPolicyRow2);

                // One row per distinct user name, with cells listing that user's computers for
                // each shown set.
                List<string> sortedUsers = RSOP.GetUniqueUserNamesSorted(rsops);
                for (int i = 0; i < sortedUsers.Count; i++)
                {
                    List<string> tempCols = new List<string>();
                    tempCols.Add(sortedUsers[i]);
                    int tempColCount = 0;
                    for (int j = 0; j < cols - 1; j++) // Needs to go up to cols not userpolicycols, as otherwise Exceptions column will not be checked.
                    {
                        // Computers where this user has exactly the set at position j, sorted and
                        // joined by spaces; an empty string when none.
                        List<string> matchingComputers = RSOP.GetComputersMatchingUserPolicySorted(sortedUsers[i], policyTypes.Keys.ElementAt(j), rsops);
                        string tempString = "";
                        foreach (string lac in matchingComputers)
                        {
                            if (tempString.Length > 0)
                            {
                                tempString += " ";
                            }
                            tempString += lac;
                        }
                        tempCols.Add(tempString); // One column for each are not "Exceptions"
                    }
                    // Only with more than six sets is there anything to list: computers of sets at
                    // index six onward are merged without duplicates and sorted. With nine sets,
                    // sets 7 to 9 feed this cell.
                    if (policyTypes.Count > minTermsForTopSixCharts)
                    {
                        // Get Exceptions
                        List<string> exceptions = new List<string>();
                        for (int j = minTermsForTopSixCharts; j < policyTypes.Count; j++)
                        {
                            List<string> matchingComputers = RSOP.GetComputersMatchingUserPolicySorted(sortedUsers[i], policyTypes.Keys.ElementAt(j), rsops);
                            foreach (string computer in matchingComputers)
                            {
                                if (exceptions.Contains(computer))
                                {
                                    // Do nothing as we already added it to the list.
                                }
                                else
                                {
                                    exceptions.Add(computer);
                                }
                            }
                        }
                        exceptions.Sort();
                        string exceptionString = "";
                        foreach (string exc in exceptions)
                        {
                            if (exceptionString.Length > 0)
                            {
                                exceptionString += " ";
                            }
                            exceptionString += exc;
                        }
                        tempCols.Add(exceptionString);
                    }
                    else
                    {
                        // Keeps the row length equal to the header column count even when there
                        // are no exceptions.
                        tempCols.Add(""); // No exceptions.
                    }
                    // Blank cells are shaded light gray so gaps in a user's set usage stand out.
                    Row userPolicyRow = OfficeWordAPIUtil.CreateBoxedRowFirstCellBoldLeftAlignRestCenterLightGrayIfBlank(tempCols, userPolicyColWidths, lightgrayIOWColor);
                    userComputerTable.Add(userPolicyRow);
                }

                doc.Body.Add(userComputerTable);
                OfficeWordAPIUtil.AddPageBreak(doc);

                AddH1Return(doc, IL8NHelper._getstring(category, "S12", "Policy Exceptions"));
                AddParaReturn(doc, IL8NHelper._getstring(category, "S13", "Policy exceptions show variants of the policy sets in use.  These are policy sets that are minor variations to the most popular policy sets.  When possible, the variants are compared to the closest matching policy set."));

                // Variant sets are taken from policyTypes with the number of shown sets passed as
                // the cut-off; each gets its own section and is compared only with the shown sets.
                List<Dictionary<string, string>> policyjustmissing = RSOP.GetUniqueVariantPolicies(policyTypes, cols - 1);

                int count3 = 1;
                foreach (Dictionary<string, string> vp in policyjustmissing)
                {
                    // Every variant after the first starts on a new page.
                    if (count3 > 1)
                    {
                        OfficeWordAPIUtil.AddPageBreak(doc);
                    }
                    AddH1Return(doc, IL8NHelper._getstring(category, "S14", "Variant ") + count3.ToString());
                    Dictionary<Dictionary<string, string>, decimal> policyCompare = new Dictionary<Dictionary<string, string>, decimal>(); // PolicySet -> PercentMatch to variantItem
                    // Scores this variant against each of the shown sets; a set already present as
                    // a key is scored once.
                    for (int i = 0; i < cols - 1; i++)
                    {
                        decimal pct = RSOP.PoliciesMatchPercent(vp, policyTypes.Keys.ElementAt(i));
                        if (policyCompare.ContainsKey(policyTypes.Keys.ElementAt(i)))
                        {
                        }
                        else
                        {
                            policyCompare.Add(policyTypes.Keys.ElementAt(i), pct);
                        }
                    }

                    // Sorted best match first; LINQ ordering is stable, so on equal scores the
                    // earlier set stays in front.
                    policyCompare = policyCompare.OrderByDescending(x => x.Value).ToDictionary(x => x.Key, x => x.Value);

                    Dictionary<string, string> firstPolicyCompare = policyCompare.Keys.ElementAt(0);
                    decimal firstPercentMatch = policyCompare.Values.ElementAt(0);
                    // Position of the best-matching set, used as "Policy Set N" in the text and,
                    // minus one, as the index into the colour map.
                    int firstPolicyCompareLocation = RSOP.GetTopPoliciesPlace(firstPolicyCompare, policyTypes);

                    // The compared key count comes from GetUniqueKeysSorted; example: 75% of 8
                    // keys gives 6, printed as "75% similarity to Policy Set 2 (6/8)".
                    decimal firstPolicyTotal = RSOP.GetUniqueKeysSorted(vp, firstPolicyCompare).Count;
                    decimal firstPolicyQnt = (firstPercentMatch / 100) * firstPolicyTotal;
                    AddParaReturn(doc, firstPercentMatch.ToString("0.#") + IL8NHelper._getstring(category, "S15", "% similarity to Policy Set ") + firstPolicyCompareLocation + " (" + firstPolicyQnt.ToString("0") + "/" + firstPolicyTotal.ToString() + ")");

                    List<string> keysSorted = RSOP.GetUniqueKeysSorted(vp, firstPolicyCompare);

                    Table variantTable = OfficeWordAPIUtil.BasicTable();
                    // Three columns: policy name, the best-matching set's value and the variant's
                    // value.
                    int[] variantColWidths = new int[] { 50, 25, 25 };
                    List<string> variantHeaderColumns1 = new List<string>();
                    variantHeaderColumns1.Add(IL8NHelper._getstring(category, "S4", "Policy Setting"));
                    variantHeaderColumns1.Add(IL8NHelper._getstring(category, "S20", "Policy Set ") + firstPolicyCompareLocation);
                    variantHeaderColumns1.Add(IL8NHelper._getstring(category, "S14", "Variant ") + count3);
                    Row variantHeaderRow = OfficeWordAPIUtil.CreateBoxedRowFirstCellLeftAlignRestCenter(variantHeaderColumns1, variantColWidths, grayIOWColor, true);
                    variantHeaderRow.Header = Independentsoft.Office.ExtendedBoolean.False;
                    variantTable.Add(variantHeaderRow);
                    // A key missing on either side shows as an empty cell in that column.
                    foreach (string s in keysSorted)
                    {
                        string one = "";
                        if (firstPolicyCompare.ContainsKey(s))
                        {
                            one = firstPolicyCompare[s];
                        }
                        string two = "";
                        if (vp.ContainsKey(s))
                        {
                            two = vp[s];
                        }
                        List<string> values2 = new List<string>();
                        values2.Add(s);
                        values2.Add(one);
                        values2.Add(two);
                        // The best-matching set keeps its own colour, so this table lines up
                        // visually with the policy-set table.
                        WordColor diffColor = new WordColor(ChartsAndGraphs.TopSixColorMapLight()[firstPolicyCompareLocation - 1]);
                        // Matching values share the set colour, and a differing variant value is
                        // marked with the yellow highlight.
                        Row policyRow = OfficeWordAPIUtil.CreateBoxedRowFirstCellLeftAlignRestCenterHighlight3rdDiffColorIfNoMatch2ndSameColorIfMatch(values2, variantColWidths, yellowDiffIOWColor, diffColor);
                        variantTable.Add(policyRow);

                    }
                    doc.Body.Add(variantTable);
                    AddEmptyPara(doc);

                    // Appends two more hard-coded entries before the use lists below are built,
                    // and does so again for every variant.
                    if (RSOP_FAKE_DATA2)
                    {
                        rsops.Add(new RSOP("userone", "WorkMachine6a", new Dictionary<string, string> { { "Can Commit to Repository", "y" }, { "Can Delete Network", "n" }, { "Can Delete Repository", "y" }, { "Can Format C:", "n" } }));
                        rsops.Add(new RSOP("usertwo", "WorkMachine6a", new Dictionary<string, string> { { "Can Commit to Repository", "y" }, { "Can Delete Network", "n" }, { "Can Delete Repository", "y" }, { "Can Format C:", "n" } }));
                    }

                    // Create user and computer sets with and without matches
                    List<string> computersMatchingPolicy = RSOP.GetUsersComputersMatchingPolicySorted(vp, rsops);
                    // Users carrying this exact variant map; each row lists that user's matching
                    // computers, comma-separated.
                    List<string> usersMatchingPolicy = RSOP.GetUsersMatchingPolicySorted(vp, rsops);

                    AddH2Return(doc, IL8NHelper._getstring(category, "S14", "Variant ") + count3 + IL8NHelper._getstring(category, "S28", " Use"));
                    Table userCompTable = OfficeWordAPIUtil.BasicTable();
                    // The use table takes half the page width, split into two equal columns.
                    userCompTable.Width = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Percent, 50);
                    int[] usercol2Widths = new int[] { 25, 25 };
                    List<string> usercolHeaderColumns1 = new List<string>() { IL8NHelper._getstring(category, "S10", "User"), IL8NHelper._getstring(category, "S29", "Computer") };
                    Row usercolHeaderRow = OfficeWordAPIUtil.CreateBoxedRowFirstCellLeftAlignRestCenter(usercolHeaderColumns1, usercol2Widths, grayIOWColor, true);
                    usercolHeaderRow.Header = Independentsoft.Office.ExtendedBoolean.False;
                    userCompTable.Add(usercolHeaderRow);

                    foreach (string us in usersMatchingPolicy)
                    {
                        List<string> compItems = RSOP.GetComputersMatchingUserPolicySorted(us, vp, rsops);
                        string compString = "";
                        foreach (string s in compItems)
                        {
                            if (compString.Length > 0)
                            {
                                compString += ", ";
                            }
                            compString += s;
                        }
                        List<string> values2 = new List<string>() { us, compString };
                        Row usercolRow = OfficeWordAPIUtil.CreateBoxedRowFirstCellLeftAlignRestCenter(values2, usercol2Widths);
                        userCompTable.Add(usercolRow);
                    }

                    doc.Body.Add(userCompTable);
                    count3++;
                }

                // A counter still at 1 means no variant section was written, so a single message
                // replaces them.
                if (count3 == 1)
                {
                    doc.Body.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S22", "No Policy Exceptions Detected."), HorizontalAlignmentType.Left, false, true, false));
                }

                // The document is saved to memory only after all sections are built.
                doc.Save(mem);

            }
            catch (Exception ex)
            {
                // Failures are only printed, so callers receive an empty or partial result rather
                // than an exception.
                Console.WriteLine(ex.ToString());
            }
            byte[] result = mem.ToArray();
            return result;
        }

        /// <summary>
        /// Doubles single quotes so a value can sit inside a quoted SQL literal; null is returned
        /// unchanged.
        /// </summary>
        private static string EscapeSqlValue(string value)
        {
            if (value == null)
            {
                return value;
            }
            return value.Replace("'", "''");
        }

        /// <summary>
        /// Replaces each token that parses as a SID and appears in dict with the mapped name. The
        /// input is split on commas, spaces, tabs and newlines only to find candidates; the
        /// replacement runs on the whole original string, so separators and layout are kept.
        /// </summary>
        public static string ReplaceSidsWithDictValue(string inputString, Dictionary<string, string> dict)
        {
            // Finds any S- SID, replaces with the name
            // *S-1-5-82 IIS AppPool SID: *S-1-5-82
            if (!inputString.Contains("S-"))
            {
                return inputString;
            }

            string outputString = inputString;
            string[] splitStrings = outputString.Split(new[] { ",", " ", "\t", Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
            Dictionary<string, string> sidWithDomain = new Dictionary<string, string>();
            foreach (string sid in splitStrings)
            {
                bool sidDetected = false;
                bool accountSid = false;
                string cSid = sid;
                if (cSid.Contains("S-"))
                {
                    // A leading '*' is stripped before parsing, but since only the SID text is
                    // replaced, "*S-1-5-21-..." keeps its star in front of the name.
                    if (cSid.StartsWith("*"))
                    {
                        cSid = cSid.Substring(1);
                    }

                    try
                    {
                        // The SecurityIdentifier constructor throws for text that is not a valid
                        // SID, and the catch below skips those tokens.
                        SecurityIdentifier securityID = new SecurityIdentifier(cSid);

                        sidDetected = true;
                        accountSid = securityID.IsAccountSid();
                        if (sidDetected)
                        {
                            // SIDs not in dict are left for
                            // ReplaceSidsWithReferencedDomainAndName, which the report calls next.
                            if (dict.ContainsKey(cSid))
                            {
                                sidWithDomain[cSid] = dict[cSid];
                            }
                        }
                    }
                    catch (Exception)
                    {
                        // Not SID
                    }
                }
            }

            // Replace changes every occurrence of each SID in the string, not just the token it
            // was found in.
            foreach (KeyValuePair<string, string> kvp in sidWithDomain)
            {
                outputString = outputString.Replace(kvp.Key, kvp.Value);
            }

            return outputString;
        }

        /// <summary>
        /// Same scan as ReplaceSidsWithDictValue, but the name comes from
        /// SidClass.GetAccountFromSid instead of a dictionary.
        /// </summary>
        public static string ReplaceSidsWithReferencedDomainAndName(string inputString)
        {
            // Finds any S- SID, replaces with the reference domain and name lookup
            // *S-1-5-82 IIS AppPool SID: *S-1-5-82
            if (!inputString.Contains("S-"))
            {
                return inputString;
            }

            string outputString = inputString;
            string[] splitStrings = outputString.Split(new[] { ",", " ", "\t", Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
            Dictionary<string, string> sidWithDomain = new Dictionary<string, string>();
            foreach (string sid in splitStrings)
            {
                bool sidDetected = false;
                bool accountSid = false;
                string cSid = sid;
                if (cSid.Contains("S-"))
                {
                    if (cSid.StartsWith("*"))
                    {
                        cSid = cSid.Substring(1);
                    }

                    try
                    {
                        SecurityIdentifier securityID = new SecurityIdentifier(cSid);

                        sidDetected = true;
                        accountSid = securityID.IsAccountSid();
                        if (sidDetected)
                        {
                            string name = SidClass.GetAccountFromSid(securityID);
                            // Results starting with "Error : " mean the lookup failed; those SIDs
                            // are left as they are.
                            if (name.StartsWith("Error : "))
                            {
                            }
                            else
                            {
                                // The key is the original token including any leading '*', so a
                                // resolved starred SID loses its star together with the SID text.
                                sidWithDomain[sid] = name;
                            }
                        }
                    }
                    catch (Exception)
                    {
                        // Not SID
                    }
                }
            }

            foreach (KeyValuePair<string, string> kvp in sidWithDomain)
            {
                outputString = outputString.Replace(kvp.Key, kvp.Value);
            }

            return outputString;
        }

        /// <summary>
        /// Counts comma-separated parts that parse as integers from 32 to 126; for "72,105,0,x" the
        /// result is 2, since 0 is out of range and "x" does not parse.
        /// </summary>
        public static int GetNvpValueValidAsciiCount(string nvpValue)
        {
            // Good ASCII is 32 to 126 inc.

            string[] strArray = nvpValue.Split(new char[] { ',' });

            int cnt = 0;

            foreach (string s in strArray)
            {
                int ascVal = 0;

                if (int.TryParse(s, out ascVal))
                {
                    if (ascVal > 31 && ascVal < 127)
                    {
                        cnt++;
                    }
                }
            }

            return cnt;
        }

        /// <summary>
        /// Only "DWord" and "String" are handled; any other kind name returns an empty string.
        /// </summary>
        public static string NvpValueConvert(string nvpValue, string foundRegValueKind)
        {
            string outString = "";

            if (foundRegValueKind.Equals("DWord"))
            {
                outString = NvpValueConvertDWord(nvpValue) + "";
            }

            if (foundRegValueKind.Equals("String"))
            {
                outString = NvpValueConvertString(nvpValue);
            }

            return outString;
        }

        /// <summary>
        /// Reads the comma-separated bytes as a little-endian number and returns its integer value.
        /// </summary>
        public static int NvpValueConvertDWord(string nvpValue)
        {
            string[] strArray = nvpValue.Split(new char[] { ',' });

            string hexString = "";
            // Bytes are taken last to first, each as two hex digits: "44,1,0,0" builds "0000012C",
            // which is 300. Parts that do not parse are skipped.
            for (int i = strArray.Length - 1; i >= 0; i--)
            {
                int val = 0;
                if (int.TryParse(strArray[i], out val))
                {
                    string piece = val.ToString("X2");
                    hexString += piece;
                }
            }
            string newha = hexString;
            // Leading zeros are trimmed but one digit always stays, so "0,0,0,0" yields "0" and
            // converts to 0.
            while (newha.Length > 1 && newha.StartsWith("0"))
            {
                newha = newha.Substring(1, newha.Length - 1);
            }
            hexString = newha;
            // An input with no parseable parts leaves an empty string, and this conversion throws;
            // in the report that exception drops the policy entry.
            int result = Convert.ToInt32(hexString, 16);

            return result;
        }

        /// <summary>
        /// Builds text from byte codes, keeping only 32 to 126; "72,105,0" becomes "Hi" because 0
        /// is dropped.
        /// </summary>
        public static string NvpValueConvertString(string nvpValue)
        {
            string[] strArray = nvpValue.Split(new char[] { ',' });

            string result = "";
            foreach (string s in strArray)
            {
                if (s.Length > 0)
                {
                    int val = 0;
                    if (int.TryParse(s, out val))
                    {
                        //Only gather subset of possible ASCII values and trim them
                        if (val > 31 && val < 127)
                        {
                            result += ((char)val).ToString();
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Returns the exact paths whose listed type equals thetype, using a case-sensitive
        /// comparison of the type name.
        /// </summary>
        public static List<string> GetKnownRegistryPathsOfType(string thetype)
        {
            List<string> result = new List<string>();

            foreach (KeyValuePair<string, string> kvp in RVT.knownRegistryPathsAndTypes)
            {
                if (kvp.Value.Equals(thetype))
                {
                    result.Add(kvp.Key);
                }
            }

            return result;
        }

        /// <summary>
        /// Same filter over the start/end pattern table; the report calls it with "String" to avoid
        /// reading string paths as four-byte DWords.
        /// </summary>
        public static List<RVStartEnd> GetKnownStartEndRegistryPathsOfType(string thetype)
        {
            List<RVStartEnd> result = new List<RVStartEnd>();

            foreach (KeyValuePair<RVStartEnd, string> kvp in RVT.knownStartEndRegistryPathsAndTypes)
            {
                if (kvp.Value.Equals(thetype))
                {
                    result.Add(kvp.Key);
                }
            }

            return result;
        }

        //Intended for internal use only. Adds a paragraph of H1 Style, doc is not flushed, you need to do that yourself.
        public static void AddH1(Independentsoft.Office.Word.WordDocument doc, string text)
        {
            OfficeWordAPIUtil.AddParagraphStyle(doc, text, "Heading 1");
        }
        //Intended for internal use only.
        public static void AddH1Return(Independentsoft.Office.Word.WordDocument doc, string text)
        {
            // The trailing empty paragraph adds spacing after the heading.
            AddH1(doc, text);
            AddEmptyPara(doc);
        }

        //Intended for internal use only. Adds a paragraph of H2 Style, doc is not flushed, you need to do that yourself.
        public static void AddH2(Independentsoft.Office.Word.WordDocument doc, string text)
        {
            OfficeWordAPIUtil.AddParagraphStyle(doc, text, "Heading 2");
        }
        //Intended for internal use only.
        public static void AddH2Return(Independentsoft.Office.Word.WordDocument doc, string text)
        {
            // Same as AddH1Return but with the Heading 2 style.
            AddH2(doc, text);
            AddEmptyPara(doc);
        }

        //Intended for internal use only.
        public static void AddPara(Independentsoft.Office.Word.WordDocument doc, string text)
        {
            // Left-aligned body paragraph; the three false flags are passed through unchanged to
            // OfficeWordAPIUtil.AddParagraph.
            OfficeWordAPIUtil.AddParagraph(doc, text, HorizontalAlignmentType.Left, false, false, false);
        }
        //Intended for internal use only.
        public static void AddParaReturn(Independentsoft.Office.Word.WordDocument doc, string text)
        {
            // Body paragraph followed by an empty paragraph for spacing.
            OfficeWordAPIUtil.AddParagraph(doc, text, HorizontalAlignmentType.Left, false, false, false);
            AddEmptyPara(doc);
        }

        //Intended for internal use only.
        public static void AddEmptyPara(Independentsoft.Office.Word.WordDocument doc)
        {
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
        }

        /// <summary>
        /// Every localized string in this report is looked up under this category together with its
        /// string id.
        /// </summary>
        private static string category = "RSOP Settings Report";

        /// <summary>
        /// Switches that add hard-coded entries, extra set listings or the registry type dump; all
        /// are false here, so none of that output appears.
        /// </summary>
        private static bool RSOP_FAKE_DATA = false;
        private static bool RSOP_FAKE_DATA2 = false;
        private static bool RSOP_TEST_CODE = false;
        private static bool RSOP_GATHER_KNOWN_UNKNOWN_REGTYPES = false;

        /// <summary>
        /// Shading for heading and footer cells, blank cells in the user table, and differing
        /// values in variant tables, in that order.
        /// </summary>
        static WordColor grayIOWColor = new WordColor("D9D9D9");
        static WordColor lightgrayIOWColor = new WordColor("F0F0F0");
        static WordColor yellowDiffIOWColor = new WordColor("FFFF00");

        /// <summary>
        /// Selects which policy scope feeds each user's map: Settings reads both user and computer
        /// scope, User only user scope, Computer only computer scope.
        /// </summary>
        public enum RSOPReportSettingsType
        {
            Settings,
            User,
            Computer
        }

    }
}
