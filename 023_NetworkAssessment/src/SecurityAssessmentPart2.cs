/*
 * Turns per-computer XML scan results, each held as a byte array, into one SecurityAssessment, and
 * defines the data types and weighted risk score built on top of it. ParseSdfContents sends each
 * blob through ParseXml into ParseXmlDocument. ParseXmlDocument switches the thread culture to the
 * one recorded in the XML, hands each SecurityDetective child to a Process* helper that fills a
 * ComputerSecurityAssessment, and then restores the culture. ProcessPolicies builds seceditRows
 * during the child loop, and SetScreensaverTimeoutFromSecEdit reads them after that loop.
 * SecurityRiskScore adds four weighted category scores into riskScore and records each nonzero one
 * in mainSections. Share classifies administrative shares by name and path.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Xml;
using System.IO;
using System.Collections.Generic;
using System.Threading;

namespace NetworkAssessment
{
    /// <summary>
    /// Stateless parser: every member is static and passes its results through the
    /// ComputerSecurityAssessment or SecurityAssessment it is given or returns.
    /// </summary>
    public class SecurityAssessmentParser
    {

        /// <summary>
        /// Passes a null AssessmentData, so passwordSettingsObjects is never loaded on this path.
        /// </summary>
        public static SecurityAssessment ParseSdfContents(List<byte[]> sdfContents)
        {
            return ParseSdfContents(sdfContents, null);
        }

        /*
         * This method will parse the SDF contents and create an assessment using that data
         */
        public static SecurityAssessment ParseSdfContents(List<byte[]> sdfContents, SQLite.Data.AssessmentData ad)
        {
            SecurityAssessment sec = new SecurityAssessment();
            sec.ad = ad;
            foreach (byte[] xmlString in sdfContents)
            {
                // An exception while parsing one blob is swallowed, so that computer is left out
                // of ComputerList and the remaining blobs are still processed.
                try
                {
                    ComputerSecurityAssessment compsec = ParseXml(xmlString);
                    sec.ComputerList.Add(compsec);
                    // The run date, culture, UTC date and timezone of the whole assessment come
                    // from the computer with the latest runDate. The comparison is strict, so of
                    // two computers with the same runDate the one added first keeps its values.
                    // For example, blobs dated Monday then Wednesday leave Wednesday's culture and
                    // timezone.
                    if (sec.RunDate < compsec.runDate)
                    {
                        sec.RunDate = compsec.runDate;
                        sec.Culture = compsec.culture;
                        sec.RunDateUtc = compsec.runDateUtc;
                        sec.RunDateTimezone = compsec.timezone;
                    }
                }
                catch
                {
                }
            }
            // Password settings objects can only come from the AssessmentData, so they are skipped
            // when none is given.
            if (ad != null)
            {
                sec.passwordSettingsObjects = ad.GetPasswordSettingsObjects();
            }
            // Both builders run once, after every computer has been added and the password
            // settings are in place.
            sec.BuildSummaryInfo();
            sec.BuildDiscoveryInfo();
            return sec;
        }

        /// <summary>
        /// Copies the bytes into a MemoryStream and rewinds it to the start so the reader sees the
        /// whole document. Setting XmlResolver to null on both the reader and the document stops
        /// external references in the XML from being resolved while loading.
        /// </summary>
        public static ComputerSecurityAssessment ParseXml(byte[] xmlString)
        {
            MemoryStream ms = new MemoryStream();
            ms.Write(xmlString, 0, xmlString.Length);
            ms.Seek(0, SeekOrigin.Begin);
            XmlTextReader tr = new XmlTextReader(ms);
            tr.XmlResolver = null;
            XmlDocument xDoc = new XmlDocument();
            xDoc.XmlResolver = null;
            xDoc.Load(tr);
            return ParseXmlDocument(xDoc);
        }

        public static ComputerSecurityAssessment ParseXmlDocument(XmlDocument xDoc)
        {
            // Saved so the culture switch below can be undone before returning.
            CultureInfo originalCulture = Thread.CurrentThread.CurrentCulture;
            ComputerSecurityAssessment csa = new ComputerSecurityAssessment();
            XmlNodeList nodes = xDoc.GetElementsByTagName("Root");

            // The culture is read by XPath before the child loop because DateTime.TryParse on
            // Run_date uses the current thread culture. For example, "03/04/2020" parses as 3
            // April under en-GB and as March 4 under en-US. An unknown culture name makes the
            // CultureInfo constructor throw, which ParseSdfContents treats as an unparsable
            // computer.
            XmlNode cultureNode = xDoc.SelectSingleNode("/Root/SecurityDetective/culture");
            string cultureString = "";
            if (cultureNode != null) cultureString = cultureNode.InnerText;
            if (!string.IsNullOrEmpty(cultureString)) Thread.CurrentThread.CurrentCulture = new CultureInfo(cultureString);

            // Only a document with exactly one Root element is read. With none or several, csa
            // keeps its defaults apart from the secedit fallback below.
            if (nodes.Count == 1)
            {
                XmlNode rootNode = nodes[0];
                foreach (XmlNode secureDetectiveNode in rootNode.ChildNodes)
                {
                    if (secureDetectiveNode.Name == "SecurityDetective")
                    {
                        foreach (XmlNode childNode in secureDetectiveNode.ChildNodes)
                        {
                            if (childNode.Name == "culture")
                            {
                                csa.culture = childNode.InnerText;
                            }
                            else if (childNode.Name == "guid")
                            {
                                csa.guid = childNode.InnerText;
                            }
                            else if (childNode.Name == "Run_date")
                            {
                                DateTime dTime;
                                // An unparseable date becomes DateTime.MinValue, the earliest
                                // possible value, so it loses the latest-run comparison in
                                // ParseSdfContents.
                                csa.runDate = DateTime.TryParse(childNode.InnerText, out dTime) ? dTime : DateTime.MinValue;
                            }
                            else if (childNode.Name == "runDateFormattedUtc")
                            {
                                // On failure, TryParse writes DateTime.MinValue into the out
                                // field, matching the Run_date behaviour.
                                DateTime.TryParse(childNode.InnerText, out csa.runDateUtc);
                            }
                            else if (childNode.Name == "timezone")
                            {
                                csa.timezone = childNode.InnerText;
                            }
                            else if (childNode.Name == "outboundPorts")
                            {
                                ProcessOutboundPorts(childNode, csa);
                            }
                            else if (childNode.Name == "urls")
                            {
                                ProcessUrls(childNode, csa);
                            }
                            else if (childNode.Name == "policies")
                            {
                                ProcessPolicies(childNode, csa);
                            }
                            else if (childNode.Name == "screensaver")
                            {
                                ProcessScreenSaver(childNode, csa);
                            }
                            else if (childNode.Name == "ran-as")
                            {
                                ProcessRanAs(childNode, csa);
                            }
                            else if (childNode.Name == "run-options")
                            {
                                ProcessRunOptions(childNode, csa);
                            }
                        }
                    }

                }
                // Runs after the child loop, so an os value under scanStats overwrites the one set
                // from ran-as.
                SetComputerSecurityAssessmentOperatingSystemUsingScanStats(rootNode, csa);
            }
            // The screensaver flag is set by ProcessRunOptions. When it is not "yes", the timeout
            // is taken from the secedit rows that ProcessPolicies parsed during the loop.
            if (!csa.screensaver)
            {
                SetScreensaverTimeoutFromSecEdit(csa);
            }

            Thread.CurrentThread.CurrentCulture = originalCulture;
            return csa;
        }

        /// <summary>
        /// Resets haveUrlResponseDomain, then builds one Url per "url" child, ignoring other
        /// element names. Text values are normalised: location and domains to lower case, category
        /// to upper case.
        /// </summary>
        public static void ProcessUrls(XmlNode parentNode, ComputerSecurityAssessment csa)
        {
            csa.haveUrlResponseDomain = false;
            foreach (XmlNode node in parentNode.ChildNodes)
            {
                if (node.Name != "url")
                {
                    continue;
                }
                Url url = new Url();
                foreach (XmlNode childNode in node.ChildNodes)
                {
                    if (childNode.Name == "location")
                    {
                        url.location = childNode.InnerText.ToLower();
                    }
                    else if (childNode.Name == "category")
                    {
                        url.category = childNode.InnerText.ToUpper();
                    }
                    else if (childNode.Name == "connected")
                    {
                        // An empty connected value leaves gotConnected at its default. Any
                        // non-empty value other than "true" (in any case) sets it to false.
                        if (!string.IsNullOrEmpty(childNode.InnerText))
                        {
                            if (childNode.InnerText.ToLower() == "true") url.gotConnected = true;
                            else url.gotConnected = false;
                        }
                    }
                    else if (childNode.Name == "requestDomain")
                    {
                        url.requestDomain = childNode.InnerText.ToLower();
                    }
                    else if (childNode.Name == "responseDomain")
                    {
                        url.responseDomain = childNode.InnerText.ToLower();
                        csa.haveUrlResponseDomain = true;
                    }
                    else if (childNode.Name == "page")
                    {
                        try
                        {
                            // The page is base64-decoded through Utility. If decoding throws, page
                            // stays unset and the url is still kept.
                            url.page = Utility.DecodeFrom64(childNode.InnerText);
                        }
                        catch
                        {
                        }
                    }
                }
                url.commonName = url.location;
                // The flag is per assessment and checked after each url's children are read. Once
                // any url has set it, this url and every later one is marked not connected when
                // its requestDomain differs from its responseDomain. A url with no responseDomain
                // element keeps its default value here.
                if (csa.haveUrlResponseDomain)
                {
                    if (url.requestDomain != url.responseDomain) url.gotConnected = false;
                }
                csa.urlList.Add(url);
            }
        }

        /// <summary>
        /// Commas and spaces both act as separators. Tokens that are not integers are dropped, and
        /// repeated numbers are kept once, in order of first appearance. For example, "80, 443,80
        /// x" gives [80, 443]. A null string throws inside Replace, which the catch turns into an
        /// empty list.
        /// </summary>
        public static List<int> CreateIntList(string str)
        {
            List<int> rValue = new List<int>();
            try
            {
                string[] items = str.Replace(",", " ").Split(new[] { " " }, StringSplitOptions.RemoveEmptyEntries);
                foreach (string item in items)
                {
                    int i = 0;
                    if (int.TryParse(item, out i))
                    {
                        if (!rValue.Contains(i)) rValue.Add(i);
                    }
                }
            }
            catch
            {
            }
            return rValue;
        }

        /// <summary>
        /// Each tag replaces its whole list, so a repeated tag keeps only its last value. The lists
        /// are then sorted in ascending order so later code sees ports in numeric order.
        /// </summary>
        public static void ProcessOutboundPorts(XmlNode parentNode, ComputerSecurityAssessment csa)
        {
            foreach (XmlNode node in parentNode.ChildNodes)
            {
                if (node.Name == "externalServer")
                {
                    csa.externalServer = node.InnerText;
                }
                else if (node.Name == "tcpPortsConnected")
                {
                    csa.tcpPortConnected = CreateIntList(node.InnerText);
                }
                else if (node.Name == "tcpPortsNotConnected")
                {
                    csa.tcpPortNotConnected = CreateIntList(node.InnerText);
                }
                else if (node.Name == "udpPortsConnected")
                {
                    csa.udpPortConnected = CreateIntList(node.InnerText);
                }
                else if (node.Name == "udpPortsNotConnected")
                {
                    csa.udpPortNotConnected = CreateIntList(node.InnerText);
                }
            }
            csa.tcpPortConnected.Sort();
            csa.tcpPortNotConnected.Sort();
            csa.udpPortConnected.Sort();
            csa.udpPortNotConnected.Sort();
        }

        /*
         * Process the ran-as child nodes
         */
        public static void ProcessRanAs(XmlNode parentNode, ComputerSecurityAssessment csa)
        {
            // Copies the machine name, user domain, IP address text and OS string as raw text. A
            // scanStats os value later overwrites the one set here.
            foreach (XmlNode node in parentNode.ChildNodes)
            {
                if (node.Name == "machine")
                {
                    csa.computerName = node.InnerText;
                }
                else if (node.Name == "userdomain")
                {
                    csa.userDomain = node.InnerText;
                }
                else if (node.Name == "ipaddresses")
                {
                    csa.ipAddresses = node.InnerText;
                }
                else if (node.Name == "os")
                {
                    csa.os = node.InnerText;
                }
            }
            csa.tcpPortConnected.Sort();
            csa.tcpPortNotConnected.Sort();
            csa.udpPortConnected.Sort();
            csa.udpPortNotConnected.Sort();
        }

        /// <summary>
        /// Walks the Root children again so the scanStats os value is applied after everything else
        /// in SecurityDetective.
        /// </summary>
        public static void SetComputerSecurityAssessmentOperatingSystemUsingScanStats(XmlNode rootNode, ComputerSecurityAssessment rValue)
        {
            foreach (XmlNode node in rootNode.ChildNodes)
            {
                if (node.Name == "SecurityDetective")
                {
                    foreach (XmlNode childNode in node.ChildNodes)
                    {
                        if (childNode.Name == "scanStats")
                        {
                            ProcessScanStats(childNode, rValue);
                        }
                    }
                }
            }
        }

        public static void ProcessScanStats(XmlNode parentNode, ComputerSecurityAssessment csa)
        {
            foreach (XmlNode node in parentNode.ChildNodes)
            {
                if (node.Name == "os")
                {
                    csa.os = node.InnerText;
                }
            }
        }

        /// <summary>
        /// Children are applied in document order, so a later screenSaverIsSecure or
        /// screenSaveTimeOut overwrites an earlier one. Values under fromGP only overwrite when
        /// they are non-empty. The localMachine inactivity timeout is then merged in after the
        /// loop.
        /// </summary>
        public static void ProcessScreenSaver(XmlNode parentNode, ComputerSecurityAssessment csa)
        {
            foreach (XmlNode node in parentNode.ChildNodes)
            {
                if (node.Name == "screenSaverIsSecure")
                {
                    // Only the exact text "1" counts as secure; anything else, including "true",
                    // sets it to false.
                    csa.isScreenSaverSecure = (node.InnerText == "1");
                }
                else if (node.Name == "screenSaveTimeOut")
                {
                    string screenSaverTimeout = node.InnerText;
                    int iScreenSaverTimeout;
                    // A non-numeric timeout is ignored and the previous value kept. The fromGP
                    // branch below gets the same effect by swallowing the Convert.ToInt32
                    // exception.
                    if (int.TryParse(screenSaverTimeout, out iScreenSaverTimeout))
                    {
                        csa.screenSaverTimeout = iScreenSaverTimeout;
                    }
                }
                else if (node.Name == "scrnsaveExe")
                {
                    csa.screenSaverExe = node.InnerText;
                }
                else if (node.Name == "fromGP")
                {
                    foreach (XmlNode cNode in node.ChildNodes)
                    {
                        if (cNode.Name == "screenSaverIsSecure")
                        {
                            if (!string.IsNullOrEmpty(cNode.InnerText))
                            {
                                csa.isScreenSaverSecure = cNode.InnerText == "1";
                            }
                        }
                        else if (cNode.Name == "screenSaveTimeOut")
                        {
                            if (!string.IsNullOrEmpty(cNode.InnerText))
                            {
                                string screenSaverTimeout = cNode.InnerText;
                                try
                                {
                                    csa.screenSaverTimeout = Convert.ToInt32(screenSaverTimeout);
                                }
                                catch
                                {
                                }
                            }
                        }
                        else if (cNode.Name == "scrnsaveExe")
                        {
                            if (!string.IsNullOrEmpty(cNode.InnerText))
                            {
                                csa.screenSaverExe = cNode.InnerText;
                            }
                        }
                    }
                }
                else if (node.Name == "localMachine")
                {
                    foreach (XmlNode cNode in node.ChildNodes)
                    {
                        if (cNode.Name == "inactivityTimeoutSecs")
                        {
                            if (!string.IsNullOrEmpty(cNode.InnerText))
                            {
                                string inactivityTimeout = cNode.InnerText;
                                try
                                {
                                    int itos = Convert.ToInt32(inactivityTimeout);
                                    csa.inactivityTimeoutSecs = itos;
                                }
                                catch
                                {
                                }
                            }
                        }
                    }
                }
            }
            // A positive inactivity timeout always makes the screensaver count as secure, using
            // the stricter of the two timeouts. For example, a secure screensaver at 900 with
            // inactivity 600 gives 600. An insecure screensaver with inactivity 600 becomes secure
            // at 600. A zero or unset inactivity timeout leaves both values alone.
            try
            {
                if (csa.inactivityTimeoutSecs > 0)
                {
                    if (csa.isScreenSaverSecure)
                    {
                        csa.screenSaverTimeout = Math.Min(csa.screenSaverTimeout, csa.inactivityTimeoutSecs);
                    }
                    else
                    {
                        csa.isScreenSaverSecure = true;
                        csa.screenSaverTimeout = csa.inactivityTimeoutSecs;
                    }
                }
            }
            catch { }
        }

        /*
         * Process the policies child node of the Root node
         */
        public static void ProcessPolicies(XmlNode parentNode, ComputerSecurityAssessment csa)
        {
            // policyDomain is passed by reference to each DefaultDomainPolicyParser call, so a
            // domain found by one call is what the next call receives.
            foreach (XmlNode node in parentNode.ChildNodes)
            {
                if (node.Name == "seceditOutput")
                {
                    csa.secedit = node.InnerText;
                }
                else if (node.Name == "auditpolOutput")
                {
                    csa.auditpolOutput = node.InnerText;
                }
                else if (node.Name == "ddpOutput")
                {
                    string data = node.InnerText;
                    csa.defaultDomainPolicySections = DefaultDomainPolicyParser.ParseData(data, ref csa.policyDomain);
                }
                else if (node.Name == "ddcpOutput")
                {
                    string data = node.InnerText;
                    csa.defaultDcPolicySections = DefaultDomainPolicyParser.ParseData(data, ref csa.policyDomain);
                }
                else if (node.Name == "ddpOutputXml")
                {
                    string data = node.InnerText;
                    csa.defaultDomainPolicySectionsFromXml = DefaultDomainPolicyParser.ParsedDfaultDomainPolicyXml(data, ref csa.policyDomain);
                }
                else if (node.Name == "ddcpOutputXml")
                {
                    string data = node.InnerText;
                    csa.defaultDcPolicySectionsFromXml = DefaultDomainPolicyParser.ParseDefaultDcPolicySectionsXml(data, ref csa.policyDomain);
                }
                else if (node.Name == "PasswordPolicy")
                {
                    csa.passwordPolicy = node.InnerText;
                }
                else if (node.Name == "AccountLockoutPolicy")
                {
                    csa.accountLockoutPolicy = node.InnerText;
                }
                else if (node.Name == "AuditPolicy")
                {
                    csa.auditPolicy = node.InnerText;
                }
                else if (node.Name == "UserRightsAssignment")
                {
                    csa.userRightsAssignment = node.InnerText;
                }
                else if (node.Name == "SecurityOptions")
                {
                    csa.securityOptions = node.InnerText;
                }
            }
            // The XML-derived sections are used only when the text output produced no sections.
            // For example, no ddpOutput but three sections from ddpOutputXml leaves those three as
            // defaultDomainPolicySections.
            if (csa.defaultDomainPolicySections.Count < 1 && csa.defaultDomainPolicySectionsFromXml.Count > 0)
            {
                csa.defaultDomainPolicySections = csa.defaultDomainPolicySectionsFromXml;
            }
            if (csa.defaultDcPolicySections.Count < 1 && csa.defaultDcPolicySectionsFromXml.Count > 0)
            {
                csa.defaultDcPolicySections = csa.defaultDcPolicySectionsFromXml;
            }
            // Runs after the loop so it parses the final seceditOutput text, and so seceditRows
            // exists before ParseXmlDocument falls back to it.
            ProcessSeceditOutput(csa);
        }

        /*
         * Proccess the run-options node in the xml.
         */
        public static void ProcessRunOptions(XmlNode parentNode, ComputerSecurityAssessment csa)
        {
            // Each option becomes true only for the text "yes" in any case. Other values never
            // reset an option to false, so the options keep whatever they held before.
            foreach (XmlNode child in parentNode.ChildNodes)
            {
                if (child.Name == "testports")
                {
                    if (child.InnerText.ToLower() == "yes") csa.testports = true;
                }
                else if (child.Name == "testurls")
                {
                    if (child.InnerText.ToLower() == "yes") csa.testurls = true;
                }
                else if (child.Name == "policies")
                {
                    if (child.InnerText.ToLower() == "yes") csa.policies = true;
                }
                else if (child.Name == "screensaver")
                {
                    if (child.InnerText.ToLower() == "yes") csa.screensaver = true;
                }
                else if (child.Name == "usb")
                {
                    if (child.InnerText.ToLower() == "yes") csa.usb = true;
                }
                else if (child.Name == "wifi")
                {
                    if (child.InnerText.ToLower() == "yes") csa.wifi = true;
                }
                else if (child.Name == "skipentertainment")
                {
                    if (child.InnerText.ToLower() == "yes") csa.skipentertainment = true;
                }
                else if (child.Name == "skipporn")
                {
                    if (child.InnerText.ToLower() == "yes") csa.skipporn = true;
                }
                else if (child.Name == "skipshareware")
                {
                    if (child.InnerText.ToLower() == "yes") csa.skipshareware = true;
                }
                else if (child.Name == "skipsocialmedia")
                {
                    if (child.InnerText.ToLower() == "yes") csa.skipsocialmedia = true;
                }
                else if (child.Name == "skipwarez")
                {
                    if (child.InnerText.ToLower() == "yes") csa.skipwarez = true;
                }
                else if (child.Name == "skipwebmail")
                {
                    if (child.InnerText.ToLower() == "yes") csa.skipwebmail = true;
                }
            }

            csa.tcpPortConnected.Sort();
            csa.tcpPortNotConnected.Sort();
            csa.udpPortConnected.Sort();
            csa.udpPortNotConnected.Sort();
        }

        /// <summary>
        /// Splits the secedit text into lines, with carriage returns removed, and stores each line
        /// containing "=" as a key and value split by the Utility helpers. A repeated key keeps its
        /// last value. Empty secedit text leaves seceditRows as it was.
        /// </summary>
        public static void ProcessSeceditOutput(ComputerSecurityAssessment csa)
        {
            if (!string.IsNullOrEmpty(csa.secedit))
            {
                csa.seceditRows = new Dictionary<string, string>();
                string[] rows = csa.secedit.Replace("\r", "").Split('\n');
                foreach (string row in rows)
                {
                    if (row.Contains("="))
                    {
                        string key = Utility.GetStringBefore(row, "=");
                        string value = Utility.GetStringAfter(row, "=");
                        csa.seceditRows[key] = value;
                    }
                }
            }
        }

        /// <summary>
        /// The stored value is read as text with a comma. For a value like "4,900", the part after
        /// the comma, 900, is trimmed and parsed. If parsing fails, the method returns with nothing
        /// changed. A positive result marks the screensaver secure with that timeout; zero leaves
        /// the flags as they were.
        /// </summary>
        public static void SetScreensaverTimeoutFromSecEdit(ComputerSecurityAssessment csa)
        {
            if (csa.seceditRows.ContainsKey("MACHINE\\Software\\Microsoft\\Windows\\CurrentVersion\\Policies\\System\\InactivityTimeoutSecs"))
            {
                string timeout = csa.seceditRows["MACHINE\\Software\\Microsoft\\Windows\\CurrentVersion\\Policies\\System\\InactivityTimeoutSecs"];
                try
                {
                    csa.inactivityTimeoutSecs = int.Parse(Utility.GetStringAfter(timeout, ",").Trim());
                }
                catch
                {
                    return;
                }
                if (csa.inactivityTimeoutSecs > 0)
                {
                    csa.isScreenSaverSecure = true;
                    csa.screenSaverTimeout = csa.inactivityTimeoutSecs;
                }
            }
        }
    }

        /// <summary>
        /// Every string property is initialised to empty, so none is null after construction. from
        /// starts as "sc" and dbId as -1.
        /// </summary>
        public class SecurityCenter : Diffable
    {
        public SecurityCenter()
        {
            Name = "";
            Type = "";
            ExePath = "";
            IsEnabled = "";
            UpToDate = "";
            from = "sc";
            dbId = -1;
        }

        string name;
        public string Name
        {
            get { return name; }
            set { name = value; }
        }
        string type;
        public string Type
        {
            get { return type; }
            set { type = value; }
        }
        string isEnabled;
        public string IsEnabled
        {
            get { return isEnabled; }
            set { isEnabled = value; }
        }
        string upToDate;
        public string UpToDate
        {
            get { return upToDate; }
            set { upToDate = value; }
        }
        string exePath;
        public string ExePath
        {
            get { return exePath; }
            set { exePath = value; }
        }
        public string from { get; set; }
        public int dbId { get; set; }
    }

    /// <summary>
    /// Orders by Name, then by from when the names are equal, using the culture-sensitive
    /// string.Compare.
    /// </summary>
    class SecurityCenterComparer : IComparer<SecurityCenter>
    {
        public int Compare(SecurityCenter x, SecurityCenter y)
        {
            try
            {
                if (x.Name != y.Name) return string.Compare(x.Name, y.Name);
            }
            catch
            {
            }
            return string.Compare(x.from, y.from);
        }
    }

    /// <summary>
    /// A named table made of a heading list and rows, each row being a list of string cells.
    /// </summary>
    public class SecurityReportTable
    {
        public string tableName = "";
        public List<string> tableHeadings = new List<string>();
        public List<List<string>> tableRows = new List<List<string>>();
    }

    /// <summary>
    /// Groups several tables under one section name.
    /// </summary>
    public class SecurityReportTableSection
    {
        public string sectionName = "";
        public List<SecurityReportTable> tableList = new List<SecurityReportTable>();
    }

    /// <summary>
    /// The four category weights (25, 25, 15 and 35) add up to 100. Each group of sub-weights is
    /// only used as relative proportions within its category.
    /// </summary>
    public class SecurityRiskScore
    {
        public double outboundVulnerabilityProtocols = 25.0;   // Things like SMB ports, Leaked NetBIOS, tftp
        public double systemControl = 25.0;                    // Things like port 80, 443, 123
        public double userControl = 15.0;                      // Things like have not restricted porn or social media
        public double externalVulnerabilities = 35.0;          // Vulnerability Scan

        public double outboundWindows = 10.0;
        public double outboundSystem = 10.0;
        public double outboundExploitable = 10.0;

        public double userWarez = 7.0;
        public double userPorn = 5.0;
        public double userShareware = 2.0;
        public double userSocialMedia = 1.0;
        public double userEntertainment = 1.0;
        public double userWebMail = 1.0;

        public double externalHolesLow = 15.0;
        public double externalHolesHigh = 35.0;
        public double externalHolesThreshold = 1.0;

        public double externalRisksLow = 5.0;
        public double externalRisksHigh = 15.0;
        public double externalRisksThreshold = 2.0;

        /// <summary>
        /// riskScore holds the result of the last CalculateRiskScore call, and mainSections maps
        /// each nonzero category to its score truncated to an int.
        /// </summary>
        public double riskScore = 0.0;
        public Dictionary<string, int> mainSections = new Dictionary<string, int>();

        public SecurityRiskScore()
        {
        }

        public void CalculateRiskScore(SecurityAssessment securityAssessment, VulnerabilityScan vulnData)
        {
            CalculateRiskScore(securityAssessment, vulnData, null);
        }

        /// <summary>
        /// mainSections is cleared first because each Calculate* method uses Add, which would throw
        /// on a key left over from an earlier call. Vulnerability scan data takes priority; the
        /// OpenVas5 scans count only when vulnData is null and at least one scan is given.
        /// </summary>
        public void CalculateRiskScore(SecurityAssessment securityAssessment, VulnerabilityScan vulnData, OpenVas5Scan[] scans)
        {
            mainSections.Clear();
            double derive = 0;
            derive += CalculateOutboundVulnerabilityProtocols(securityAssessment);
            derive += CalculateSystemControl(securityAssessment);
            derive += CalculateUserControl(securityAssessment);
            if (vulnData != null)
                derive += CalculateExternalVulnerabilities(vulnData);
            else if (scans != null && scans.Length > 0)
                derive += CalculateExternalVulnerabilities(scans);
            double total = outboundVulnerabilityProtocols + systemControl + userControl;
            if (vulnData != null) total += externalVulnerabilities;
            riskScore = derive;
        }

        /// <summary>
        /// Each of the three port groups gives the leaked count divided by the number of ports in
        /// that group (9, 4 and 10), scaled by its 10-point sub-weight. The sum is divided by 30
        /// and scaled by 25. For example, 3 leaks in the first group and none elsewhere gives
        /// 3/9*10 = 3.33, then 3.33/30*25 = 2.78, recorded as 2.
        /// </summary>
        public double CalculateOutboundVulnerabilityProtocols(SecurityAssessment securityAssessment)
        {
            double avgScore = 0.0;
            List<int> tcpBadConnectedPortList = new List<int>();
            List<int> tcpBadNotConnectedPortList = new List<int>();
            tcpBadConnectedPortList.Add(135);
            tcpBadConnectedPortList.Add(137);
            tcpBadConnectedPortList.Add(138);
            tcpBadConnectedPortList.Add(139);
            tcpBadConnectedPortList.Add(445);
            tcpBadNotConnectedPortList.Add(135);
            tcpBadNotConnectedPortList.Add(137);
            tcpBadNotConnectedPortList.Add(138);
            tcpBadNotConnectedPortList.Add(139);
            int windowsBadCountConnected = securityAssessment.CountOfProtocolsLeakedByEndPoints(tcpBadConnectedPortList, tcpBadNotConnectedPortList);
            double windowsBadScore = ((double)windowsBadCountConnected) / (double)(tcpBadConnectedPortList.Count + tcpBadNotConnectedPortList.Count);
            windowsBadScore *= outboundWindows;
            List<int> udpBadConnectedPortList = new List<int>();
            List<int> udpBadNotConnectedPortList = new List<int>();
            udpBadNotConnectedPortList.Add(69);
            udpBadNotConnectedPortList.Add(161);
            udpBadNotConnectedPortList.Add(162);
            udpBadNotConnectedPortList.Add(514);
            int otherBadCountConnected = securityAssessment.CountOfProtocolsLeakedByEndPoints(udpBadConnectedPortList, udpBadNotConnectedPortList);
            double otherBadScore = ((double)otherBadCountConnected) / (double)(udpBadConnectedPortList.Count + udpBadNotConnectedPortList.Count);
            otherBadScore *= outboundSystem;
            // The UDP lists are reused for the third group. Clearing them keeps the earlier ports
            // out of both the count and the denominator of 10.
            udpBadConnectedPortList.Clear();
            udpBadNotConnectedPortList.Clear();
            udpBadConnectedPortList.Add(6660);
            udpBadConnectedPortList.Add(6661);
            udpBadConnectedPortList.Add(6662);
            udpBadConnectedPortList.Add(6663);
            udpBadConnectedPortList.Add(6664);
            udpBadConnectedPortList.Add(6665);
            udpBadConnectedPortList.Add(6666);
            udpBadConnectedPortList.Add(6667);
            udpBadConnectedPortList.Add(6668);
            udpBadConnectedPortList.Add(6669);
            int exploitable = securityAssessment.CountOfProtocolsLeakedByEndPoints(udpBadConnectedPortList, udpBadNotConnectedPortList);
            double exploitableScore = ((double)exploitable) / (double)(udpBadConnectedPortList.Count + udpBadNotConnectedPortList.Count);
            exploitableScore *= outboundExploitable;
            avgScore = (windowsBadScore + otherBadScore + exploitableScore) / (outboundWindows + outboundSystem + outboundExploitable);
            avgScore *= outboundVulnerabilityProtocols;
            if (avgScore > 0) mainSections.Add("Outbound Vulnerabilities", (int)avgScore);
            return avgScore;
        }

        /// <summary>
        /// The score is the share of the six listed ports reported as connected, scaled by 25. For
        /// example, 3 connected gives 3/6*25 = 12.5, recorded as 12.
        /// </summary>
        public double CalculateSystemControl(SecurityAssessment securityAssessment)
        {
            double avgScore = 0.0;
            List<int> allowedPorts = new List<int>();
            allowedPorts.Clear();
            allowedPorts.Add(21);
            allowedPorts.Add(25);
            allowedPorts.Add(53);
            allowedPorts.Add(80);
            allowedPorts.Add(123);
            allowedPorts.Add(443);
            int notConnected = 0;
            int connected = 0;
            securityAssessment.CountOfProtocolsRestriction(allowedPorts, ref notConnected, ref connected);
            avgScore = ((double)connected) / (double)allowedPorts.Count;
            avgScore *= systemControl;
            if (avgScore > 0) mainSections.Add("System Control", (int)avgScore);
            return avgScore;
        }

        /// <summary>
        /// Each category present in the restriction dictionary adds its weight once, whatever its
        /// site count. The sum is divided by the total weight of 17 and scaled by 15. For example,
        /// Warez and Pornography give 12/17*15 = 10.59, recorded as 10. Category names must match
        /// exactly to count.
        /// </summary>
        public double CalculateUserControl(SecurityAssessment securityAssessment)
        {
            double avgScore = 0.0;
            Dictionary<string, int> restrictedCategories = securityAssessment.GetSiteCategoryRestrictions();
            IDictionaryEnumerator en = restrictedCategories.GetEnumerator();
            while (en.MoveNext())
            {
                string category = en.Key.ToString();
                int siteCount = (int)en.Value;
                // Bad situations mean high risk
                if (category == "Entertainment") avgScore += userEntertainment;
                else if (category == "Pornography") avgScore += userPorn;
                else if (category == "Shareware") avgScore += userShareware;
                else if (category == "Social Media") avgScore += userSocialMedia;
                else if (category == "Warez") avgScore += userWarez;
                else if (category == "Web Mail") avgScore += userWebMail;
            }
            avgScore /= (userWarez + userPorn + userShareware + userSocialMedia + userEntertainment + userWebMail);
            avgScore *= userControl;
            if (avgScore > 0) mainSections.Add("User Control", (int)avgScore);
            return avgScore;
        }

        /// <summary>
        /// More than 1 hole adds 35, and exactly 1 adds 15. More than 2 warnings adds 15, and 1 or
        /// 2 adds 5. The total is capped at 35, so 2 holes and 1 warning give 40, reduced to 35.
        /// </summary>
        public double CalculateExternalVulnerabilities(VulnerabilityScan vulnData)
        {
            double rValue = 0.0;
            if (vulnData.ScanDetails.securityHoles > externalHolesThreshold) rValue += externalHolesHigh;
            else if (vulnData.ScanDetails.securityHoles > 0) rValue += externalHolesLow;

            if (vulnData.ScanDetails.securityWarnings > externalRisksThreshold) rValue += externalRisksHigh;
            else if (vulnData.ScanDetails.securityWarnings > 0) rValue += externalRisksLow;

            rValue = Math.Min(rValue, externalVulnerabilities);
            if (rValue > 0) mainSections.Add("External Vulnerabilities", (int)rValue);
            return rValue;
        }

        /// <summary>
        /// Uses the same thresholds as the VulnerabilityScan overload, applied to the high and
        /// medium result counts summed over all scans.
        /// </summary>
        public double CalculateExternalVulnerabilities(OpenVas5Scan[] scans)
        {
            double rValue = 0.0;
            int high = 0;
            int medium = 0;
            foreach (OpenVas5Scan scan in scans)
            {
                high += scan.resultHigh;
                medium += scan.resultMedium;
            }
            if (high > externalHolesThreshold) rValue += externalHolesHigh;
            else if (high > 0) rValue += externalHolesLow;

            if (medium > externalRisksThreshold) rValue += externalRisksHigh;
            else if (medium > 0) rValue += externalRisksLow;

            rValue = Math.Min(rValue, externalVulnerabilities);
            if (rValue > 0) mainSections.Add("External Vulnerabilities", (int)rValue);
            return rValue;
        }
    }

    public class Service
    {
        public string Name { get; set; }
        public string DisplayName { get; set; }
        public string StartName { get; set; }
        public string StartMode { get; set; }
        public string Started { get; set; }
        public int DomainId { get; set; }
        public int ComputerId { get; set; }

        public Service()
        {

        }

        /// <summary>
        /// The string columns are read directly. Each id is read inside its own try, so if reading
        /// it throws the id stays 0 and the rest of the row is still used.
        /// </summary>
        public Service(System.Data.DataRow row)
        {
            Name = SQLite.Data.SQLiteDatabase.GetStringFromDataRow(row, "name");
            DisplayName = SQLite.Data.SQLiteDatabase.GetStringFromDataRow(row, "displayName");
            StartName = SQLite.Data.SQLiteDatabase.GetStringFromDataRow(row, "startName");
            StartMode = SQLite.Data.SQLiteDatabase.GetStringFromDataRow(row, "startMode");
            Started = SQLite.Data.SQLiteDatabase.GetStringFromDataRow(row, "started");
            try
            {
                ComputerId = SQLite.Data.SQLiteDatabase.GetIntFromDataRow(row, "computerId");
            }
            catch { }
            try
            {
                DomainId = SQLite.Data.SQLiteDatabase.GetIntFromDataRow(row, "domainId");
            }
            catch { }
        }
    }

    public class ServiceProduct
    {
        public string name = "";
        public string codes = "";
        public bool running = false;

        public ServiceProduct()
        {

        }
    }

    /// <summary>
    /// HiddenAdminShares entries start with a backslash and are matched as name suffixes, so names
    /// carrying a prefix before the backslash also match.
    /// </summary>
    public class Share : Diffable
    {
        static string[] HiddenAdminShares = { @"\ADMIN$", @"\IPC$", @"\PRINT$", @"\FAX$" };
        private List<Trustee> trusteeList = new List<Trustee>();
        private List<FolderSecurity> folderSecurityList = new List<FolderSecurity>();

        public string Remark
        {
            get { return remark; }
            set { remark = value; }
        }

        public List<Trustee> TrusteeList
        {
            get { return trusteeList; }
            set { trusteeList = value; }
        }

        public List<FolderSecurity> FolderSecurityList
        {
            get { return folderSecurityList; }
            set { folderSecurityList = value; }
        }

        public string Type
        {
            get { return type; }
            set { type = value; }
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public string Path
        {
            get { return path; }
            set { path = value; }
        }

        public int ComputerId { get; set; }

        public Share()
        {
        }

        /// <summary>
        /// Fills only the name, type, path and remark columns. ComputerId and both lists keep their
        /// defaults.
        /// </summary>
        public Share(System.Data.DataRow row)
        {
            Name = SQLite.Data.SQLiteDatabase.GetStringFromDataRow(row, "name");
            Type = SQLite.Data.SQLiteDatabase.GetStringFromDataRow(row, "type");
            Path = SQLite.Data.SQLiteDatabase.GetStringFromDataRow(row, "path");
            Remark = SQLite.Data.SQLiteDatabase.GetStringFromDataRow(row, "remark");
        }

        private string remark;
        private string type;
        private string name;
        /// <summary>
        /// Name is the only property returned for matching.
        /// </summary>
        public override string[] GetMatchProperties()
        {
            return new[] { "Name" };
        }

        /*
         * Determine if a share is one of the hidden admin shares or a volume admin share.
         */
        public bool IsHiddenAdminShare()
        {
            // A name matches if it is a volume share or ends, case-insensitively, with one of the
            // listed administrative share names.
            if (string.IsNullOrEmpty(Name)) return false;
            if (IsVolumeAdminShare()) return true;
            if (HiddenAdminShares.Any(s => Name.EndsWith(s, StringComparison.OrdinalIgnoreCase))) return true;
            return false;
        }

        /*
         * Volume admin shares meet two criteria:  they share the root of a volume
         * and that volume is the name of the share
         * e.g c$  e$ ..
         */
        public bool IsVolumeAdminShare()
        {
            if (string.IsNullOrEmpty(Name) || string.IsNullOrEmpty(Path)) return false;
            // The upper-cased name must end with a backslash, one letter and "$". Because the
            // match starts at the backslash, the letter is at index 1. The path must then be
            // exactly that letter, a colon and a backslash. For example, "\\SRV\c$" with path
            // "C:\" matches; path "C:\Data" does not, and neither does a bare "C$".
            var match = System.Text.RegularExpressions.Regex.Match(Name.ToUpper(), @"\\[A-Z]\$$");
            if (match.Success)
            {
                char letter = match.Value[1];
                return Path.ToUpper().Equals($@"{letter}:\");
            }
            return false;
        }

        private string path;
    }
}
