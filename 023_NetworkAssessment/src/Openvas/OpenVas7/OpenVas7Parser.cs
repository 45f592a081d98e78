/*
 * Reads a scan archive packaged as a ZIP, given as a file path, a base64 string or raw bytes, and
 * turns it into one OpenVas7Scan per host IP, merged into a list the caller supplies. Parse is the
 * hub: it opens the archive in memory, takes the run date from collectionDetails.txt, builds
 * per-IP scans from detailedresults.csv in ParseResultsData, and then lets the other Parse*
 * helpers enrich those same dictionary entries from further archive entries such as
 * hostsresults.csv, nmap output, nda-id.txt and collection.txt. Afterwards it reconciles the new
 * scans against those already in the list by run date and finishes each one with DoCommonTasks
 * before adding it. Almost every step swallows its own exceptions, so a missing or malformed entry
 * leaves fields at their defaults and does not stop the import.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using System.IO;
using Autofac;
using MindFusion.Diagramming;
using NetworkDetectiveHelper;
using LumenWorks.Framework.IO.Csv;
using Utility;
using NetworkAssessment.KnownExploitedVulnerabilities;
using NetworkAssessment.KnownExploitedVulnerabilities.Interfaces;
using NetworkAssessment.KnownExploitedVulnerabilities.Models;

namespace NetworkAssessment.Openvas.OpenVas7
{
    public class OpenVas7Parser
    {
        /// <summary>
        /// Shared by every call in the process. The static constructor creates it once, and both
        /// ParseResultsData and GetKnownExploitedVuln use it to look up
        /// known-exploited-vulnerability data for a CVE string.
        /// </summary>
        private static IKevIdentifierService kevIdentifierService;

        static OpenVas7Parser() {
            kevIdentifierService = new KevIdentifierService();
        }

        /// <summary>
        /// Wraps the text of a zip entry in a StringReader. A missing entry still yields a reader
        /// over an empty string, because GetStringFromZipFile returns "" in that case. Null comes
        /// back only if building the reader throws.
        /// </summary>
        public static TextReader GetTextReaderFromZipFile(Ionic.Zip.ZipFile zipfile, string filePath)
        {
            TextReader ret = null;
            try
            {
                string zipFileContent = GetStringFromZipFile(zipfile, filePath);
                ret = new StringReader(zipFileContent);
            }
            catch { }
            return ret;
        }

        /// <summary>
        /// Reads a whole entry as text with StreamReader's default UTF-8 decoding. The name must
        /// appear in EntryFileNames exactly as given, for example a root-level name like
        /// detailedresults.csv. A missing entry and a read error both give "", so callers cannot
        /// tell an empty entry from an absent one.
        /// </summary>
        public static string GetStringFromZipFile(Ionic.Zip.ZipFile zipfile, string filePath)
        {
            string sRet = "";
            StreamReader reader = null;
            try
            {
                if (zipfile.EntryFileNames.Contains(filePath))
                {
                    reader = new StreamReader(zipfile[filePath].OpenReader());
                    sRet = reader.ReadToEnd();
                }
            }
            catch
            {
            }
            finally
            {
                // The reader is closed in finally so the entry stream is released even when
                // ReadToEnd throws.
                if (reader != null)
                    reader.Close();
            }
            return sRet;
        }

        /// <summary>
        /// Returns true only when the entry is listed and its reader opens without throwing. The
        /// content is never read, and the reader is closed again in finally.
        /// </summary>
        public static bool FileExistsInZipFile(Ionic.Zip.ZipFile zipfile, string filePath)
        {
            StreamReader reader = null;
            try
            {
                if (zipfile.EntryFileNames.Contains(filePath))
                {
                    reader = new StreamReader(zipfile[filePath].OpenReader());
                    return true;
                }
            }
            catch
            {
            }
            finally
            {
                if (reader != null)
                    reader.Close();
            }
            return false;
        }


        /// <summary>
        /// Convenience overload with no exclusion lists; Parse later puts empty lists in place of
        /// the nulls.
        /// </summary>
        public static void GetOpenVasScansFromFile(List<OpenVas7Scan> scans, string zipFile, bool ignorePortlessIps)
        {
            GetOpenVasScansFromFile(scans, zipFile, null, null, null, ignorePortlessIps);
        }
        
        /// <summary>
        /// Same as above, but it drops hosts with no ports, because ignorePortlessIps is passed as
        /// true.
        /// </summary>
        public static void GetOpenVasScansFromFile(List<OpenVas7Scan> scans, string zipFile)
        {
            GetOpenVasScansFromFile(scans, zipFile, null, null, null, true);
        }

        /// <summary>
        /// Entry point for an archive on disk. It checks the first two characters before loading
        /// the whole file, then hands the bytes to Parse. Any failure, including an unreadable
        /// path, is swallowed and leaves scans unchanged.
        /// </summary>
        public static void GetOpenVasScansFromFile(List<OpenVas7Scan> scans, string zipFile, List<OpenVas7Exclude> oidExcludeList, List<string> ipExcludeList, List<string> severityExcludeList, bool ignorePortlessIps)
        {
            try
            {
                // Opened as text only to read two characters. The reader is closed before the full
                // binary read below.
                StreamReader reader = System.IO.File.OpenText(zipFile);
                char[] buffer = new char[2];
                reader.ReadBlock(buffer, 0, 2);
                reader.Close();

                //A valid openvas file would start with 'PK', so if they are not falling through.
                //This removes the need for onedrive to needlessly download the file for non-valid files.
                if (buffer[0] != 'P' || buffer[1] != 'K')
                    return;

                // Only files whose first two characters are P and K, the ZIP signature, get this
                // far. The full file is then read into memory, so the archive is parsed from a
                // MemoryStream and not from the open file.
                byte[] bytes = System.IO.File.ReadAllBytes(zipFile);
                if (oidExcludeList == null)
                    oidExcludeList = new List<OpenVas7Exclude>();
                Parse(scans, bytes, oidExcludeList, ipExcludeList, severityExcludeList, ignorePortlessIps);
            }
            catch
            {

            }
        }

        /// <summary>
        /// Appends six OpenVAS NVT OIDs with a null IP, which ParseResultsData treats as excluded
        /// for every host. Parse calls this on each run, on the list it was given. When a caller
        /// passes its own list, the entries are added to that list and stay in it after Parse
        /// returns.
        /// </summary>
        public static void AddKnownOIDExcludes(List<OpenVas7Exclude> oidExcludeList)
        {
            oidExcludeList.Add(new OpenVas7Exclude("1.3.6.1.4.1.25623.1.0.10736", null));  //Whois IP query
            oidExcludeList.Add(new OpenVas7Exclude("1.3.6.1.4.1.25623.1.0.108560", null));  //IPSEC/IKE v1 detection - tcp port 500
            oidExcludeList.Add(new OpenVas7Exclude("1.3.6.1.4.1.25623.1.0.108541", null));  //IPSEC/IKE v2 detection - udp port 500
            oidExcludeList.Add(new OpenVas7Exclude("1.3.6.1.4.1.25623.1.0.999998", null));  //Policy User Warning
            oidExcludeList.Add(new OpenVas7Exclude("1.3.6.1.4.1.25623.1.0.10722", null));  //SNMP Brute Force Attack Reporting
            oidExcludeList.Add(new OpenVas7Exclude("1.3.6.1.4.1.25623.1.0.108197", null));  //Nmap OS Detection (ssh-login)
        }
        
        /// <summary>
        /// Reads the file as base64 text and passes it to GetOpenVasScansFromBase64String. Read
        /// errors are swallowed and leave scans unchanged.
        /// </summary>
        public static void GetOpenVasScansFromBase64File(List<OpenVas7Scan> scans, string base64File, List<OpenVas7Exclude> oidExcludeList, List<string> ipExcludeList, List<string> severityExcludeList)
        {
            try
            {
                string base64FileContents = System.IO.File.ReadAllText(base64File);
                GetOpenVasScansFromBase64String(scans, base64FileContents, oidExcludeList, ipExcludeList, severityExcludeList);
            }
            catch
            {

            }
        }

        /// <summary>
        /// Decodes base64 input and parses it with the Parse overload that keeps port-less hosts.
        /// Invalid base64 throws inside the try, and the method returns with scans unchanged.
        /// </summary>
        public static void GetOpenVasScansFromBase64String(List<OpenVas7Scan> scans, string base64String, List<OpenVas7Exclude> oidExcludeList, List<string> ipExcludeList, List<string> severityExcludeList)
        {
            try
            {
                byte[] bytes = Convert.FromBase64String(base64String);
                //A valid openvas file would start with 'PK', so if they are not falling through.
                //This removes the need for onedrive to needlessly download the file for non-valid files.
                //For string validation, we need to encode the first two bytes.
                Encoding encoding = Encoding.ASCII;
                // GetString throws when fewer than two bytes were decoded, and the catch below
                // absorbs that, so a tiny payload is simply ignored.
                string firstTwoChars = encoding.GetString(bytes, 0, 2);
                if (firstTwoChars != "PK")
                {
                    return;
                }
                // Five list arguments and no bool bind to the first Parse overload, so
                // ignorePortlessIps is false here and kevCheck is null.
                Parse(scans, bytes, oidExcludeList, ipExcludeList, severityExcludeList);
            }
            catch
            {

            }
        }
        /// <summary>
        /// Keeps hosts without ports, because ignorePortlessIps is false. kevCheck turns on the
        /// known-exploited lookup only when it equals "includeKevCheck".
        /// </summary>
        public static void Parse(List<OpenVas7Scan> scans, byte[] inBytes, List<OpenVas7Exclude> oidExcludeList, List<string> ipExcludeList, List<string> severityExcludeList, string kevCheck = null)
        {
            Parse(scans, inBytes, oidExcludeList, ipExcludeList, severityExcludeList, false, kevCheck);
        }
        /// <summary>
        /// Parses one archive and merges its hosts into scans, in a fixed order. The run date must
        /// be known before ParseResultsData, because it becomes each scan's runDate.
        /// ParseResultsData must run before the helpers that take Scansd, because it creates the
        /// dictionary they fill. The zip is disposed before the date-based merge. Exceptions that
        /// reach the outer block are written to the console, and the culture is restored at the
        /// end.
        /// </summary>
        public static void Parse(List<OpenVas7Scan> scans, byte[] inBytes, List<OpenVas7Exclude> oidExcludeList, List<string> ipExcludeList, List<string> severityExcludeList, bool ignorePortlessIps, string kevCheck = null)
        {
            // Set when a new host's run date equals that of a scan already in the list. A single
            // such match stops every scan from this archive from being added below.
            bool scanExists = false;
            //Keep the current culture so it can be restored afterwards.
            System.Globalization.CultureInfo oldCi = System.Threading.Thread.CurrentThread.CurrentCulture;

            // Null exclusion lists become empty lists, so the Contains checks and loops in
            // ParseResultsData need no null tests.
            if (oidExcludeList == null)
                oidExcludeList = new List<OpenVas7Exclude>();
            if (ipExcludeList == null)
                ipExcludeList = new List<string>();
            if (severityExcludeList == null)
                severityExcludeList = new List<string>();
            
            // Added before parsing so that findings with those OIDs never reach any scan's
            // nvtList.
            AddKnownOIDExcludes(oidExcludeList);

            // ParseNmapData fills this, keyed by IP. It is attached to the matching scans only
            // after the merge step.
            Dictionary<string, OpenVas7Nmap> nmapData = new Dictionary<string, OpenVas7Nmap>();

            try
            {
                
                // For each IP in the existing list, the first scan seen and its runDate are kept.
                // Later scans with the same IP are ignored by both dictionaries, so comparisons
                // use the earliest-listed one. With a null list both dictionaries stay empty, and
                // every new host is treated as unseen.
                Dictionary<string, DateTime> ipDatesSeen = new Dictionary<string, DateTime>();
                Dictionary<string, OpenVas7Scan> ipExistingScans = new Dictionary<string, OpenVas7Scan>();
                if (scans != null)
                {
                    foreach (OpenVas7Scan scan in scans)
                    {
                        if (!ipDatesSeen.ContainsKey(scan.ip))
                        {
                            DateTime runDate = scan.runDate;
                            ipDatesSeen.Add(scan.ip, runDate);
                        }
                        if (!ipExistingScans.ContainsKey(scan.ip))
                        {
                            ipExistingScans.Add(scan.ip, scan);
                        }
                    }
                }

                // Maps each IP to the scan built from this archive. It stays null only if
                // ParseResultsData throws.
                Dictionary<string, OpenVas7Scan> Scansd = null;
                // Falls back to the current time when the archive has no entries.
                DateTime oldestScanDate = DateTime.Now;

                //open the scan retrieved, seen for the 1st time as the filedlg, and process it 
                //zip1 = osvScan file contents
                using (Ionic.Zip.ZipFile zip1 = Ionic.Zip.ZipFile.Read(new System.IO.MemoryStream(inBytes)))
                {
                    try
                    {
                        // With an empty archive FirstOrDefault is null, so the ?. and ?? operators
                        // pick DateTime.Now. Otherwise the first entry's modified time is the
                        // fallback used when collectionDetails.txt has no usable
                        // runDateFormattedUtc.
                        DateTime zipFileTimestamp = zip1.Entries.FirstOrDefault()?.ModifiedTime ?? oldestScanDate;
                        oldestScanDate = ParseScanDateFromCollectionDetails(zip1, zipFileTimestamp);
                    }
                    catch { }

                    try
                    {
                        // Runs before the results parsing and independently of it. Its per-IP data
                        // is only joined to scans at the end.
                        ParseNmapData(zip1, nmapData);
                    }
                    catch { }

                    try
                    {
                        // The string flag becomes a bool here: only the exact value
                        // "includeKevCheck" turns on the lookup.
                        Scansd = ParseResultsData(zip1, "detailedresults.csv", oidExcludeList, ipExcludeList, severityExcludeList, oldestScanDate, nmapData, kevCheck == "includeKevCheck");
                    }
                    catch { }

                    try
                    {
                        // Must follow ParseResultsData, since it only updates IPs already present
                        // in Scansd.
                        ParseHostsData(zip1, "hostsresults.csv", Scansd);
                    }
                    catch { }

                    // The identifier from nda-id.txt is copied onto every host. An absent or blank
                    // entry leaves ndaId untouched.
                    string ndaId = GetNdaId(zip1);
                    if (ndaId != "")
                    {
                        foreach (KeyValuePair<string, OpenVas7Scan> kvp in Scansd)
                        {
                            try
                            {
                                kvp.Value.ndaId = ndaId;
                            }
                            catch { }
                        }
                    }

                    // The next four helpers each read one more archive entry and update the
                    // matching scans in place; none of them adds or removes hosts.
                    // ParseForCredentials relies on nvtList already being filled by
                    // ParseResultsData.
                    ParseCollectionDetails(zip1, Scansd);

                    ParseNmapStdout(zip1, Scansd);
                    
                    ParseUnitrendNodes(zip1, Scansd);

                    ParseForCredentials(zip1, Scansd);

                    try
                    {
                        // The hostname fallback and the IPS flag apply only to archives with
                        // exactly one host, since those entries are read without reference to any
                        // IP. With more hosts, or none, both steps are skipped.
                        if (Scansd.Count == 1)
                        {
                            OpenVas7Scan scan = null;
                            foreach (KeyValuePair<string, OpenVas7Scan> kvp in Scansd)
                            {
                                scan = kvp.Value;
                                break;
                            }
                            if (scan.hostname == "") //We are going to fail back and attempt to gather the hostname from a NSLookup
                            {
                                ParseNsLookup(zip1, scan);
                            }
                            SetIfIpsWasDetected(zip1, scan);
                        }
                    }
                    catch { }
                } //Close zip1 because it's file is locked until then and we need to move on

                try
                {
                    // Decisions are collected first and applied after the loop, because removing
                    // from Scansd while enumerating it would throw.
                    List<string> keysToDelete = new List<string>();
                    List<OpenVas7Scan> oldScansToRemove = new List<OpenVas7Scan>();
                    foreach (KeyValuePair<string, OpenVas7Scan> kvp in Scansd)
                    {
                        try
                        {
                            // Worked case: an existing scan for an IP ran on day 1 and this
                            // archive ran on day 5. CompareTo is negative, so the older listed
                            // scan is removed and the new one is kept. With the dates swapped, the
                            // listed scan stays and the new one is dropped. Equal dates set
                            // scanExists.
                            if (ipDatesSeen.ContainsKey(kvp.Key))
                            {
                                if (ipDatesSeen[kvp.Key].CompareTo(kvp.Value.runDate) < 0) //Old scan in new scan - removes old scans card
                                {
                                    // ipExistingScans holds the first listed scan for that IP, so
                                    // only that entry is removed from scans. Any other listed
                                    // scans with the same IP stay.
                                    oldScansToRemove.Add(ipExistingScans[kvp.Key]);
                                }
                                else if (ipDatesSeen[kvp.Key].CompareTo(kvp.Value.runDate) > 0) //New scan in old scan -  removes new scan card
                                {
                                    keysToDelete.Add(kvp.Key);
                                }
                                else
                                {
                                    scanExists = true;
                                }

                            }
                        }
                        catch
                        {

                        }
                    }
                    foreach (OpenVas7Scan scanToRemove in oldScansToRemove)
                    {
                        scans.Remove(scanToRemove);
                    }
                    foreach (string keyToDelete in keysToDelete)
                    {
                        Scansd.Remove(keyToDelete);
                    }
                }
                catch
                {

                }
                // DoCommonTasks finishes each surviving scan by filling its counts and port
                // display text, and the scan is added only when DoCommonTasks returns true. Nmap
                // data is attached afterwards, including to scans that were not added.
                if (Scansd != null)
                {
                    foreach (KeyValuePair<string, OpenVas7Scan> kvp in Scansd)
                    {
                        if (scanExists == false)
                        {
                            if (DoCommonTasks(kvp.Value, ignorePortlessIps))
                                scans.Add(kvp.Value);

                            if(nmapData.ContainsKey(kvp.Value.ip))
                                kvp.Value.nmapData = nmapData[kvp.Value.ip];
                        }
                    }
                }
                
            }
            catch (Exception excpt)
            {
                // Only exceptions not already swallowed by the inner try blocks reach here, for
                // example scans.Add on a null list.
                System.Console.WriteLine(excpt.ToString());

            }


            // Runs after the catch too, so the thread's culture is put back however the parsing
            // ends.
            System.Threading.Thread.CurrentThread.CurrentCulture = oldCi;
        }

        // csv text datatable holder
        private static void ParseCsvData(ref List<SortedDictionary<string, string>> data, TextReader textReader)
        {
            // Replaces whatever list the caller passed with a new one, which is why data is a ref
            // parameter. The CsvReader treats the first record as a header row, and each later
            // record becomes a SortedDictionary from header name to field text.
            data = new List<SortedDictionary<string, string>>();
            CsvReader csv = new CsvReader(textReader, true);
            int fieldCount = csv.FieldCount;

            string[] headers = csv.GetFieldHeaders();

            while (csv.ReadNextRecord())
            {
                SortedDictionary<string, string> row = new SortedDictionary<string, string>();
                for (int i = 0; i < fieldCount; i++)
                {
                    try
                    {
                        string h = headers[i];
                        string j = csv[i];
                        // When two columns share a header name, the first column's value is kept
                        // and the later one is dropped. A field that cannot be read is skipped, so
                        // that key is absent from the row.
                        if (!row.ContainsKey(h))
                            row.Add(h, j);
                    }
                    catch { }
                }
                data.Add(row);
            }
        }

        // Used when Severity info is present in the issue from Unitrends (not present in newer versions of GOE)
        public static void SetIssueSeverity(SortedDictionary<string, string> issueDetails)
        {
            // Does nothing for rows without a Severity column. Otherwise the Severity text is
            // replaced by a band derived from the CVSS column: 9.0 and up is Critical, 7.0 up to
            // 9.0 is High, 4.0 up to 7.0 is Medium, 1.0 up to 4.0 is Low, and below 1.0 is None.
            if (!issueDetails.ContainsKey("Severity"))
                return;
            string cvss;
            issueDetails.TryGetValue("CVSS", out cvss);
            string severity = "None";
            // The CVSS text is parsed with the current culture. If it does not parse, cvssDouble
            // is 0 and severity is null; 0 passes none of the thresholds, so Severity becomes
            // null. For example, "7.5" gives High, "0.5" gives None, and a missing CVSS gives
            // null.
            if (!double.TryParse(cvss, out double cvssDouble))
                severity = null;
            if(cvssDouble >= 9.0)
                severity = "Critical";
            else if (cvssDouble >= 7.0)
                severity = "High";
            else if (cvssDouble >= 4.0)
                severity = "Medium";
            else if (cvssDouble >= 1.0)
                severity = "Low";
            issueDetails["Severity"] = severity;
        }

        /// <summary>
        /// Passes the CVE string straight to the shared KEV service and returns its result.
        /// </summary>
        public static KnownExploitedVulnerability GetKnownExploitedVuln(string cves)
        {
            return kevIdentifierService.GetKevData(cves);
        }

        /// <summary>
        /// Builds one OpenVas7Scan per IP from the rows of the named CSV, skipping rows with no IP
        /// or an excluded IP. Every other row updates the host's hostname, port lists, host summary
        /// and OS CPE before the severity and OID exclusions are applied. An excluded finding
        /// therefore still contributes ports but adds nothing to nvtList or cvssHighest. Findings
        /// are grouped into OpenVas7Nvt entries keyed by port, protocol, NVT name and OID.
        /// </summary>
        private static Dictionary<string, OpenVas7Scan> ParseResultsData(Ionic.Zip.ZipFile zip1, string fname, List<OpenVas7Exclude> oidExcludeList, List<string> ipExcludeList, List<string> severityExcludeList, DateTime runDate, Dictionary<string, OpenVas7Nmap> nmapData, bool includeKevCheck = false)
        {
            Dictionary<string, OpenVas7Scan> Scansd = new Dictionary<string, OpenVas7Scan>();
            try
            {
                TextReader resultsReader = GetTextReaderFromZipFile(zip1, fname);
                List<SortedDictionary<string, string>> data = new List<SortedDictionary<string, string>>();
                ParseCsvData(ref data, resultsReader);
                foreach (SortedDictionary<string, string> issueDetails in data)
                {
                    try
                    {
                        // A missing IP column gives "", which is skipped.
                        string ip = GetStringFromSortedDictionary(issueDetails, "IP");
                        if (ip == "" || ipExcludeList.Contains(ip))
                        {
                            continue;
                        }
                        OpenVas7Scan scanData = null;
                        if (!Scansd.ContainsKey(ip))
                        {
                            scanData = new OpenVas7Scan();
                            scanData.ip = ip;
                            scanData.runDate = runDate;
                            Scansd.Add(ip, scanData);
                        }
                        else
                        {
                            scanData = Scansd[ip];
                        }
                        // Overwritten by every row for the IP, so the last row's Hostname wins,
                        // even when it is empty.
                        scanData.hostname = GetStringFromSortedDictionary(issueDetails, "Hostname");
                        OpenVas7Nvt InfoData = new OpenVas7Nvt();
                        InfoData.nvtOid = GetStringFromSortedDictionary(issueDetails, "NVT OID");
                        // Port becomes -1 when the column is missing or is not an integer. QOD and
                        // CVSS below follow the same -1 convention.
                        InfoData.port = GetIntFromSortedDictionary(issueDetails, "Port");
                        InfoData.portProtocol = GetStringFromSortedDictionary(issueDetails, "Port Protocol");
                        InfoData.nvtName = GetStringFromSortedDictionary(issueDetails, "NVT Name");
                        OpenVas7Result resultData = new OpenVas7Result();
                        resultData.severity = GetStringFromSortedDictionary(issueDetails, "Severity");
                        resultData.summary = GetStringFromSortedDictionary(issueDetails, "Summary");
                        resultData.bids = GetStringFromSortedDictionary(issueDetails, "BIDs");
                        resultData.cves = GetStringFromSortedDictionary(issueDetails, "CVEs");
                        // Parsed with en-US rules whatever the machine culture is. A missing or
                        // unparsable CVSS gives -1.
                        resultData.cvss = GetDoubleFromSortedDictionary(issueDetails, "CVSS");
                        resultData.vulnerabilityInsight = GetStringFromSortedDictionary(issueDetails, "Vulnerability Insight");
                        resultData.vulnerabilityDetectionMethod = GetStringFromSortedDictionary(issueDetails, "Vulnerability Detection Method");
                        resultData.productDetectionResult = GetStringFromSortedDictionary(issueDetails, "Product Detection Result");
                        resultData.vulnerabilityDetectionResult = GetStringFromSortedDictionary(issueDetails, "Specific Result");
                        resultData.impact = GetStringFromSortedDictionary(issueDetails, "Impact");
                        resultData.solution = GetStringFromSortedDictionary(issueDetails, "Solution");
                        resultData.references = GetStringFromSortedDictionary(issueDetails, "Other References");
                        resultData.qod = GetIntFromSortedDictionary(issueDetails, "QOD");
                        if (includeKevCheck)
                        {
                            // Queried once per row, so the same CVE string may be looked up
                            // several times across rows.
                            resultData.knownExploitedVulnerability = kevIdentifierService.GetKevData(resultData.cves);
                        }
                        // Each port is recorded once per protocol, and any other protocol value
                        // adds no port. A tcp row without a numeric port adds -1 to tcpPortList.
                        if (InfoData.portProtocol == "tcp")
                        {
                            if (!scanData.tcpPortList.Contains(InfoData.port))
                                scanData.tcpPortList.Add(InfoData.port);
                        }
                        else if (InfoData.portProtocol == "udp")
                        {
                            if (!scanData.udpPortList.Contains(InfoData.port))
                                scanData.udpPortList.Add(InfoData.port);
                        }
                        //Get the data about the host from the 'hostSummary' flag
                        if (InfoData.nvtName == "Host Summary")
                        {
                            string hostSummaryData = GetStringFromSortedDictionary(issueDetails, "Specific Result");
                            ParseHostSummary(scanData, hostSummaryData);
                        }

                        //Take the OS CPE from the 'OS Detection Consolidation' result.
                        //This is a low risk solution that does not require querying
                        //the database for the 'solution' column
                        try
                        {
                            // For this OID, the text after "CPE:" up to the next newline in the
                            // Specific Result becomes osCpe. ParseHostsData may later overwrite it
                            // from hostsresults.csv.
                            if (InfoData.nvtOid == "1.3.6.1.4.1.25623.1.0.105937")
                            {
                                string osCpe = Utility.GetStringBetween(resultData.vulnerabilityDetectionResult, "CPE:", "\n").Trim();
                                if (osCpe != "")
                                {
                                    scanData.osCpe = osCpe;
                                }
                            }
                        }
                        catch { }

                        //If we are excluding severity values
                        if (severityExcludeList.Contains(resultData.severity))
                        {
                            // Skips only this finding. The host itself stays in Scansd with
                            // whatever ports and summary data this row already set, and matching
                            // is exact on the Severity text.
                            continue;
                        }
                        //make a check for any entires that we need to skip...
                        bool bOidFound = false;
                        // An exclude with a null or empty ip applies to every host; one with an ip
                        // applies only when it equals this row's IP exactly. In both cases the OID
                        // must match exactly.
                        foreach (OpenVas7Exclude ove in oidExcludeList)
                        {
                            if (string.IsNullOrEmpty(ove.ip) || ip == ove.ip) 
                            {
                                if(ove.oid == InfoData.nvtOid)
                                {
                                    bOidFound = true;
                                    break;
                                }
                            }
                        }
                        if (bOidFound)
                            continue;

                        // The host's highest CVSS counts only findings that survive the
                        // exclusions.
                        scanData.cvssHighest = Math.Max(scanData.cvssHighest, resultData.cvss);
                        bool foundInfoData = false;
                        // A linear search for an existing group with the same port, protocol, name
                        // and OID. For example, two rows for one OID on 443/tcp become two results
                        // in one OpenVas7Nvt, whose highestCvss is the larger of the two scores.
                        foreach (OpenVas7Nvt infoD in scanData.nvtList)
                        {
                            if (infoD.port == InfoData.port &&
                                infoD.portProtocol == InfoData.portProtocol &&
                                infoD.nvtName == InfoData.nvtName &&
                                infoD.nvtOid == InfoData.nvtOid)
                            {
                                infoD.highestCvss = Math.Max(infoD.highestCvss, resultData.cvss);
                                infoD.resultList.Add(resultData);
                                // A QOD of 0, or the -1 default, leaves hasQod unchanged; any
                                // positive value marks both the group and the host.
                                if (resultData.qod > 0)
                                {
                                    infoD.hasQod = true;
                                    scanData.hasQod = true;
                                }
                                foundInfoData = true;
                                break;
                            }
                        }
                        if (!foundInfoData)
                        {
                            // A new group's highestCvss starts at its first result's score and is
                            // not compared with any earlier value.
                            scanData.nvtList.Add(InfoData);
                            InfoData.resultList.Add(resultData);
                            InfoData.highestCvss = resultData.cvss;
                            if (resultData.qod > 0)
                            {
                                InfoData.hasQod = true;
                                scanData.hasQod = true;
                            }
                        }
                    }
                    catch
                    { }
                }
            }
            catch { }
            return Scansd;
        }

        //This is a test for altatia.
        public static List<SortedDictionary<string, string>> ParseCvsForAltatia(byte[] scanBytes)
        {
            // Returns the raw rows of detailedresults.csv without building scans or applying
            // exclusions, after passing each row through SetIssueSeverity. Any failure returns the
            // rows gathered so far, or an empty list.
            List<SortedDictionary<string, string>> data = new List<SortedDictionary<string, string>>();
            try
            {
                using (Ionic.Zip.ZipFile zip1 = Ionic.Zip.ZipFile.Read(new System.IO.MemoryStream(scanBytes)))
                {
                    TextReader resultsReader = GetTextReaderFromZipFile(zip1, "detailedresults.csv");
                    List< SortedDictionary<string, string>> det = new List<SortedDictionary<string, string>>();
                    ParseCsvData(ref det, resultsReader);
                    data = det;
                }
                foreach (var item in data)
                {
                    SetIssueSeverity(item);
                }
            }
            catch { }
            return data;
        }

        /// <summary>
        /// Returns "" both for a missing key and for any exception, so callers treat absent and
        /// empty columns alike.
        /// </summary>
        public static string GetStringFromSortedDictionary(SortedDictionary<string, string> sd, string key)
        {
            try
            {
                if (sd.ContainsKey(key))
                    return sd[key];
            }
            catch { }
            return "";
        }

        /// <summary>
        /// -1 signals a missing, empty or non-integer value. Callers such as DoCommonTasks treat
        /// only ports above 0 as real.
        /// </summary>
        public static int GetIntFromSortedDictionary(SortedDictionary<string, string> sd, string key)
        {
            int iRet = -1;
            try
            {
                string s = GetStringFromSortedDictionary(sd, key);
                if (!int.TryParse(s, out iRet))
                    iRet = -1;
            }
            catch { }
            return iRet;
        }

        public static double GetDoubleFromSortedDictionary(SortedDictionary<string, string> sd, string key)
        {
            // -1 is the default for missing or unparsable text. NumberStyles.Any with en-US
            // accepts forms such as "1,234.5" or " 7.5 ". "7,5" parses as 75, because the comma is
            // read as a group separator.
            double dRet = -1;
            try
            {
                string s = GetStringFromSortedDictionary(sd, key);
                 if (!double.TryParse(s, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.GetCultureInfo("en-US"), out dRet))
                    dRet = -1;
            }
            catch { }
            return dRet;
        }


        /// <summary>
        /// Splits the multi-line Host Summary text and replaces the scan's TCP and UDP port lists
        /// with the ports on lines starting with "TCP ports:" and "UDP ports:". Only the TCP list
        /// is sorted. The prefix test and the port parsing use each line as split, so a trailing
        /// '\r' reaches int.TryParse, which allows trailing white space.
        /// </summary>
        public static void ParseHostSummary(OpenVas7Scan scan, string hostSummary)
        {
            string[] lines = hostSummary.Split('\n');
            foreach (string inLine in lines)
            {
                string line = inLine.Replace("\r", "").Trim();
                if (inLine.StartsWith("TCP ports:"))
                {
                    scan.tcpPortList = GetPortListFromString(inLine);
                    scan.tcpPortList.Sort();
                }
                else if (inLine.StartsWith("UDP ports:"))
                {
                    scan.udpPortList = GetPortListFromString(inLine);
                }
            }
        }

        /// <summary>
        /// Parses the comma-separated integers after the first colon, skipping items that are not
        /// integers and repeats. Example: "TCP ports: 22,80,22,abc" gives [22, 80], and a string
        /// with no colon gives an empty list.
        /// </summary>
        private static List<int> GetPortListFromString(string data)
        {
            List<int> portList = new List<int>();
            try
            {
                int i = data.IndexOf(":");
                if (i > -1)
                {
                    string ports = data.Substring(i + 1);
                    string[] pArray = ports.Split(',');
                    foreach (string p in pArray)
                    {
                        try
                        {
                            int port = -1;
                            if (int.TryParse(p, out port))
                            {
                                if (!portList.Contains(port))
                                    portList.Add(port);
                            }
                        }
                        catch { }
                    }
                }
            }
            catch { }
            return portList;
        }

        /// <summary>
        /// Finishes a parsed scan by building each group's port display text and service name and
        /// counting results by severity on both the group and the host. Only the exact strings Log,
        /// Low, Medium, High and False are counted; other text such as Critical adds to no counter.
        /// The counters are incremented, not reset, so running this twice on one scan would double
        /// them. It returns false only for a scan with no TCP or UDP ports when ignorePortlessIps
        /// is set, and Parse then does not add that scan.
        /// </summary>
        private static bool DoCommonTasks(OpenVas7Scan scan, bool ignorePortlessIps)
        {
            bool bRet = true;
            foreach (OpenVas7Nvt infoData in scan.nvtList)
            {
                //Add Ports
                if (infoData.port > 0)
                    infoData.portDisplay = infoData.port.ToString() + "/" + infoData.portProtocol;
                // Example: port 443 with protocol tcp gives portDisplay "443/tcp", and the lookup
                // below appends the service name in parentheses when PortNameLookup knows one.
                // Ports of 0 or -1 get no number text, though the name lookup still runs with that
                // value.
                string name = "";
                // Any protocol other than udp, including an empty one, is looked up as TCP.
                if (infoData.portProtocol == "udp")
                {
                    name = PortNameLookup.GetUdpPortName(infoData.port.ToString() ?? "");
                }
                else
                {
                    name = PortNameLookup.GetTcpPortName(infoData.port.ToString() ?? "");
                }
                //If no name is present we assume it is unlisted.  If a port name exists then it is a listed port.
                if (name != "")
                {
                    infoData.portDisplay = infoData.portDisplay + " (" + name + ")";
                    infoData.portService = name;
                }
                //Add Results
                foreach (OpenVas7Result resultData in infoData.resultList)
                {
                    //Set Issue Stats
                    if (resultData.severity == "Log")
                    {
                        scan.totalIssuesLog++;
                        infoData.issuesLog++;
                    }
                    else if (resultData.severity == "Low")
                    {
                        scan.totalIssuesLow++;
                        infoData.issuesLow++;
                    }
                    else if (resultData.severity == "Medium")
                    {
                        scan.totalIssuesMedium++;
                        infoData.issuesMedium++;
                    }
                    else if (resultData.severity == "High")
                    {
                        scan.totalIssuesHigh++;
                        infoData.issuesHigh++;
                    }
                    else if (resultData.severity == "False")
                    {
                        scan.totalIssuesFalsePositive++;
                        infoData.issuesFalsePositive++;
                    }
                }
            }
            // Log results are left out of totalWantedIssues, while false positives are included.
            scan.totalWantedIssues = scan.totalIssuesLow + scan.totalIssuesMedium + scan.totalIssuesHigh + scan.totalIssuesFalsePositive;
            // The counts come from the scan's port lists, which Host Summary rows may have
            // replaced, and not from nvtList.
            scan.totalPorts = scan.tcpPortList.Count + scan.udpPortList.Count;

            //If we are not retaining port-less IPs...
            if (scan.totalPorts < 1 && ignorePortlessIps)
                return false;

            return bRet;
        }

        /// <summary>
        /// Reads hostsresults.csv and, for each row whose IP is already in ds, overwrites osCpe
        /// with the OS column, even when that column is empty. This runs after ParseResultsData, so
        /// it replaces any CPE taken from the OS detection finding. IPs not in ds are ignored, and
        /// no host is added.
        /// </summary>
        private static void ParseHostsData(Ionic.Zip.ZipFile zip1, string fname, Dictionary<string, OpenVas7Scan> ds)
        {
            try
            {
                TextReader hostsReader = GetTextReaderFromZipFile(zip1, fname);
                List<SortedDictionary<string, string>> data = new List<SortedDictionary<string, string>>();
                ParseCsvData(ref data, hostsReader);
                List<string> ipsToRemove = new List<string>();
                foreach (SortedDictionary<string, string> hostDetails in data)
                {
                    try
                    {
                        string ip = GetStringFromSortedDictionary(hostDetails, "IP");
                        string total = GetStringFromSortedDictionary(hostDetails, "Total");
                        string log = GetStringFromSortedDictionary(hostDetails, "Log");
                        string os = GetStringFromSortedDictionary(hostDetails, "OS");
                        if (ds.ContainsKey(ip))
                        {
                            OpenVas7Scan scanData = ds[ip];
                            scanData.osCpe = os;
                        }
                        
                    }
                    catch { }
                }
                foreach (string key in ipsToRemove)
                {
                    ds.Remove(key);
                }
            }
            catch { }
        }

        /// <summary>
        /// Takes the text after the first "name = " in nslookup.txt up to the next newline and
        /// drops one trailing dot, so an answer such as "host.example." becomes "host.example". The
        /// result replaces the scan's hostname.
        /// </summary>
        private static void ParseNsLookup(Ionic.Zip.ZipFile zip1, OpenVas7Scan scan)
        {
            try
            {
                string nsLookupFile = GetStringFromZipFile(zip1, "nslookup.txt");
                string hostname = Utility.GetStringBetween(nsLookupFile, "name = ", "\n").Trim();
                if (hostname.EndsWith("."))
                {
                    hostname = hostname.Substring(0, hostname.Length - 1);
                }
                scan.hostname = hostname;
            }
            catch { }
        }

        /// <summary>
        /// ipsDetected records only whether ips-detected.txt exists in the archive; its contents
        /// are not read.
        /// </summary>
        private static void SetIfIpsWasDetected(Ionic.Zip.ZipFile zip1, OpenVas7Scan scan)
        {
            try
            {
                scan.ipsDetected = FileExistsInZipFile(zip1, "ips-detected.txt");
            }
            catch { }
        }

        /// <summary>
        /// Reads nmap-style lines from nmap.txt, or from discovery.results when nmap.txt is missing
        /// or empty, into per-IP lists of open ports. Only lines containing "Ports:" are used. The
        /// IP is the text between "Host: " and the next space, and lines without it are skipped.
        /// </summary>
        private static void ParseNmapData(Ionic.Zip.ZipFile zip1, Dictionary<string, OpenVas7Nmap> nmapData)
        {
            try
            {
                string nmapFile = GetStringFromZipFile(zip1, "nmap.txt");
                if (string.IsNullOrEmpty(nmapFile))
                {
                    nmapFile = GetStringFromZipFile(zip1, "discovery.results");
                }
                string[] lines = nmapFile.Replace("\r", "").Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
                foreach (var line in lines)
                {
                    try
                    {
                        if (!line.Contains("Ports:"))
                            continue;
                        string ip = Utility.GetStringBetween(line, "Host: ", " ").Trim();
                        if (ip == "")
                            continue;
                        OpenVas7Nmap nmap = null;
                        if (!nmapData.ContainsKey(ip))
                        {
                            nmap = new OpenVas7Nmap();
                            nmapData.Add(ip, nmap);
                        }
                        else
                        {
                            nmap = nmapData[ip];
                        }
                        string ports = Utility.GetStringAfter(line, "Ports:").Trim();
                        // Each port item is split on '/' with empty parts removed, so the
                        // positions shift when a field is blank. Example: "22/open/tcp//ssh///"
                        // gives [22, open, tcp, ssh] and is kept as an open TCP port with service
                        // ssh. "22/open/tcp////" gives only three parts and is skipped.
                        string[] portListArray = ports.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                        foreach (string p in portListArray)
                        {
                            try
                            {
                                string[] portList = p.Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
                                if (portList.Length > 3)
                                {
                                    int portId = 0;
                                    if (int.TryParse(portList[0], out portId))
                                    {
                                        string status = portList[1].ToLower();
                                        // Only open ports are kept; closed or filtered entries,
                                        // and protocols other than tcp and udp, are dropped. Ports
                                        // are not de-duplicated, so an IP that appears on several
                                        // lines can list a port more than once.
                                        if (status == "open")
                                        {
                                            string proto = portList[2].ToLower();
                                            string service = portList[3].ToLower();
                                            if (proto == "tcp")
                                            {
                                                nmap.tcpPorts.Add(portId);
                                                nmap.tcpPortsWithServices.Add(new KeyValuePair<int, string>(portId, service));
                                            }
                                            else if (proto == "udp")
                                            {
                                                nmap.udpPorts.Add(portId);
                                                nmap.udpPortsWithServices.Add(new KeyValuePair<int, string>(portId, service));
                                            }
                                        }
                                    }
                                }
                            }
                            catch { }
                        }
                    }
                    catch
                    {

                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Returns the trimmed text of nda-id.txt, or "" when the entry is absent.
        /// </summary>
        private static string GetNdaId(Ionic.Zip.ZipFile zip1)
        {
            try
            {
                string ret = GetStringFromZipFile(zip1, "nda-id.txt").Trim();
                return ret;
            }
            catch { }
            return "";
        }

        /// <summary>
        /// Copies the run date strings and the culture from collectionDetails.txt onto every scan,
        /// as text and without parsing them.
        /// </summary>
        private static void ParseCollectionDetails(Ionic.Zip.ZipFile zip1, Dictionary<string, OpenVas7Scan> ds)
        {
            try
            {
                string CollectionDetails = GetStringFromZipFile(zip1, "collectionDetails.txt").Trim();
                if (CollectionDetails != "")
                {
                    // Trim removed the final newline, so one is appended to let the last key's
                    // value end at a newline for GetStringBetween.
                    CollectionDetails += "\n";
                    string runDateFormattedUtc = Utility.GetStringBetween(CollectionDetails, "runDateFormattedUtc:", "\n").Trim();
                    // The search for "runDateFormatted:" does not match the runDateFormattedUtc
                    // line, because on that line "Utc:" follows the shared prefix instead of a
                    // colon.
                    string runDateFormatted = Utility.GetStringBetween(CollectionDetails, "runDateFormatted:", "\n").Trim();
                    string culture = Utility.GetStringBetween(CollectionDetails, "culture:", "\n").Trim();
                    foreach (var item in ds)
                    {
                        try
                        {
                            item.Value.runDateFormattedUtc = runDateFormattedUtc;
                            item.Value.runDateFormatted = runDateFormatted;
                            item.Value.culture = culture;
                        }
                        catch { }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Returns the date on the runDateFormattedUtc line of collectionDetails.txt, parsed with
        /// the current culture and marked as UTC without any conversion. A missing entry, a value
        /// that does not parse, or any exception returns fallback unchanged. Parse uses the result
        /// as every new scan's runDate, so it decides how the date comparison against existing
        /// scans turns out.
        /// </summary>
        public static DateTime ParseScanDateFromCollectionDetails(Ionic.Zip.ZipFile zip, DateTime fallback)
        {
            try
            {
                string collectionDetails = GetStringFromZipFile(zip, "collectionDetails.txt").Trim();
                if (string.IsNullOrEmpty(collectionDetails))
                {
                    return fallback;
                }

                string runDateFormattedUtc = Utility.GetStringBetween(collectionDetails, "runDateFormattedUtc:", "\n").Trim();
                if (DateTime.TryParse(runDateFormattedUtc, out DateTime res))
                {
                    return DateTime.SpecifyKind(res, DateTimeKind.Utc);
                }

                return fallback;
            }
            catch
            {
                return fallback;
            }
        }

        /// <summary>
        /// Walks nmap-stdout.txt line by line to set MAC address and vendor on scans. A "report
        /// for" line selects the scan whose IP equals the line's last space-separated token. The
        /// next "MAC Address" line fills that scan and clears the selection, so each report block
        /// sets at most one MAC.
        /// </summary>
        private static void ParseNmapStdout(Ionic.Zip.ZipFile zip1, Dictionary<string, OpenVas7Scan> ds)
        {
            try
            {
                string nmapStdoutFile = GetStringFromZipFile(zip1, "nmap-stdout.txt").Trim();
                if (nmapStdoutFile != "")
                {
                    string[] lines = nmapStdoutFile.Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
                    OpenVas7Scan currentScan = null;
                    foreach (var line in lines)
                    {
                        try
                        {
                            string thisLine = line.Trim();
                            if (thisLine == "")
                            {
                                //If we're doing this for empty lines, we are assuming all lines will contain at least one piece of information from an 'nmap-std' complete producation run.
                                currentScan = null;
                            }
                            //Set the current scan and ip if the current line is listing an IP in the report
                            else if (thisLine.Contains("report for"))
                            {
                                // Only a last token that exactly equals a key in ds selects a
                                // scan.
                                string[] lineSplit = thisLine.Split(' ');
                                string ip = lineSplit[(lineSplit.Length - 1)];
                                if (ds.ContainsKey(ip))
                                {
                                    currentScan = ds[ip];
                                }
                            }
                            //If the current line is listing a MAC address, parse it if we have a current scan
                            else if (currentScan != null && thisLine.Contains("MAC Address"))
                            {
                                // The text GetStringAfter returns for ":" is split at the
                                // parenthesis. For "MAC Address: <mac> (Vendor Name)", the part
                                // before '(' is the MAC and the part inside is the vendor. Without
                                // parentheses, the whole remainder is the MAC.
                                string macLine = Utility.GetStringAfter(thisLine, ":").Trim();
                                if (macLine.Contains("("))
                                {
                                    currentScan.macAddress = Utility.GetStringBefore(macLine, "(").Trim();
                                    currentScan.macAddressVendor = Utility.GetStringBetween(macLine, "(", ")").Trim();
                                }
                                else
                                {
                                    currentScan.macAddress = macLine;
                                }
                                currentScan = null;
                            }
                        }
                        catch { }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Each non-blank line of unitrend-nodes.txt is taken as an IP, and a matching scan gets
        /// isUnitrends set. Lines for unknown IPs are ignored.
        /// </summary>
        private static void ParseUnitrendNodes(Ionic.Zip.ZipFile zip1, Dictionary<string, OpenVas7Scan> ds)
        {
            try
            {
                string unitrendNodes = GetStringFromZipFile(zip1, "unitrend-nodes.txt").Trim();
                if (unitrendNodes != "")
                {
                    string[] lines = unitrendNodes.Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
                    foreach (var line in lines)
                    {
                        try
                        {
                            string ip = line.Trim();
                            if (ip == "")
                            {
                                continue;
                            }
                            if (ds.ContainsKey(ip))
                            {
                                ds[ip].isUnitrends = true;
                            }
                        }
                        catch { }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Reads the Flags line of collection.txt, whose arguments are separated by '|', and parses
        /// the -snmpcred, -sshcred, -smbcred and -esxicred values into four credential templates.
        /// Each scan gets a clone of the relevant template when its nvtList contains a login
        /// success or failure OID. Without a Flags line nothing is set.
        /// </summary>
        private static void ParseForCredentials(Ionic.Zip.ZipFile zip1, Dictionary<string, OpenVas7Scan> ds)
        {
            try
            {
                OpenVas7Cred snmpCred = new OpenVas7Cred();
                OpenVas7Cred sshCred = new OpenVas7Cred();
                OpenVas7Cred smbCred = new OpenVas7Cred();
                OpenVas7Cred esxiCred = new OpenVas7Cred();

                string collectionFile = GetStringFromZipFile(zip1, "collection.txt").Trim();
                if (collectionFile != null && collectionFile.Contains("Flags:"))
                {
                    // Only the text between "Flags:" and the next newline is kept, and every later
                    // step works on these flag items.
                    collectionFile = Utility.GetStringBetween(collectionFile, "Flags:", "\n").Trim();
                    string[] flags = collectionFile.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);

                    // An absent flag gives "" and its template is left as constructed. That
                    // template is still cloned onto scans whose findings show that login.
                    string cred = Utility.ArgGetString(flags, "-snmpcred", "");
                    if (cred != "")
                    {
                        snmpCred.Parse(cred);
                    }

                    cred = Utility.ArgGetString(flags, "-sshcred", "");
                    if (cred != "")
                    {
                        sshCred.Parse(cred);
                    }

                    cred = Utility.ArgGetString(flags, "-smbcred", "");
                    if (cred != "")
                    {
                        smbCred.Parse(cred);
                    }

                    cred = Utility.ArgGetString(flags, "-esxicred", "");
                    if (cred != "")
                    {
                        esxiCred.Parse(cred);
                    }

                    foreach (var item in ds)
                    {
                        try
                        {
                            OpenVas7Scan scan = item.Value;
                            // OIDs are checked in nvtList order, so when a scan has both a success
                            // and a failure OID for one login type, the later group decides
                            // wasSuccessful. wasSuccessful is set on the object Clone returns, not
                            // on the shared template.
                            foreach (var result in scan.nvtList)
                            {
                                try
                                {
                                    if (result.nvtOid == "1.3.6.1.4.1.25623.1.0.108540") //'SSH Login' - Success
                                    {
                                        scan.sshCred = sshCred.Clone();
                                        scan.sshCred.wasSuccessful = true;
                                    }
                                    else if (result.nvtOid == "1.3.6.1.4.1.25623.1.0.105936")//'SSH Login' - Failure
                                    {
                                        scan.sshCred = sshCred.Clone();
                                        scan.sshCred.wasSuccessful = false;
                                    }
                                    else if (result.nvtOid == "1.3.6.1.4.1.25623.1.0.108538")//'VMWare ESXi Login' - Success
                                    {
                                        scan.esxiCred = esxiCred.Clone();
                                        scan.esxiCred.wasSuccessful = true;
                                    }
                                    else if (result.nvtOid == "1.3.6.1.4.1.25623.1.0.108537")//'VMWare ESXi Login' - Failure
                                    {
                                        scan.esxiCred = esxiCred.Clone();
                                        scan.esxiCred.wasSuccessful = false;
                                    }
                                    else if (result.nvtOid == "1.3.6.1.4.1.25623.1.0.108539")//'SMB Login' - Success
                                    {
                                        scan.smbCred = smbCred.Clone();
                                        scan.smbCred.wasSuccessful = true;
                                    }
                                    else if (result.nvtOid == "1.3.6.1.4.1.25623.1.0.106091")//'SMB Login' - Failure
                                    {
                                        scan.smbCred = smbCred.Clone();
                                        scan.smbCred.wasSuccessful = false;
                                    }
                                    //Begin 'snmp' Only 
                                    else if (result.nvtOid == "1.3.6.1.4.1.25623.1.0.108542")//'SNMP Login' - Success
                                    {
                                        scan.snmpCred = snmpCred.Clone();
                                        scan.snmpCred.wasSuccessful = true;
                                    }
                                    else if (result.nvtOid == "1.3.6.1.4.1.25623.1.0.108541")//'SNMP Login' - Failure
                                    {
                                        scan.snmpCred = snmpCred.Clone();
                                        scan.snmpCred.wasSuccessful = false;
                                    }
                                }
                                catch { }
                            }
                        }
                        catch { }
                    }
                }
            }
            catch { }
        }

    }
}
