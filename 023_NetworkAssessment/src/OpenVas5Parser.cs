/*
 * Turns an OpenVAS report, given either as raw XML starting with a report element or as base64
 * text, into per-host scan objects that hold findings and port entries. ParseData groups results
 * and ports by host IP in a dictionary. It then fills in hostname, OS text and MAC from the host
 * detail elements and hands the list to DoCommonTasks. DoCommonTasks totals CVSS scores, counts
 * findings by threat level per host and per port, and sorts both lists. OpenVas5Scan.Parse is a
 * separate path that reads a report into one scan object and sorts by port text instead. The
 * comparer classes give the orderings used by these sorts.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;

namespace NetworkAssessment
{
    public static class OpenVas5Parser
    {
        /// <summary>
        /// This parses XML data exported by OpenVas
        /// </summary>
        public static List<OpenVas5Scan> ParseData(string data)
        {
            // The outer catch turns any failure into a console message and returns whatever the
            // list holds. The list is only filled near the end, so an error before that point
            // yields an empty list.
            var scans = new List<OpenVas5Scan>();
            try
            {
                var xmlData = "";

                // This data should either look like: <report ...> OR A base64 encoded string
                // We need to convert the base64 string to XML
                if (data.StartsWith("<report"))
                {
                    xmlData = data;
                }
                else
                {
                    // Anything not starting with '<report' is treated as base64. Invalid base64
                    // throws a FormatException, which the outer catch turns into an empty result.
                    // The bytes are read as ASCII, so any byte above 127 becomes '?'.
                    byte[] bytes = Convert.FromBase64String(data);
                    var encoding = Encoding.ASCII;
                    xmlData = encoding.GetString(bytes);
                }

                // For some reason this is messing up xml parsing
                // It makes sense to just eliminate it
				xmlData = xmlData.Replace("\n\n", "");

                // On older scans, the report is wrapped in a get_reports_response element
                // We need to strip this wrapper so we can parse the data
                if (xmlData.StartsWith("<get_reports_response"))
                {
                    // The wrapper is removed by exact text match, so it only disappears when its
                    // start tag has exactly these attributes in this order. After stripping, the
                    // root must be a report element for the absolute XPath queries below to match.
                    xmlData = xmlData.Replace(@"<get_reports_response status_text=""OK"" status=""200"">", "");
                    xmlData = xmlData.Replace(@"</get_reports_response>", "");
                }
                var xml = NetworkAssessmentUtil.CleanXml(xmlData);

                var xmlDoc = new XmlDocument();
                // LoadXml throws on text that is not well-formed, and the outer catch then returns
                // an empty list.
                xmlDoc.LoadXml(xml);

                var rootNode = xmlDoc.DocumentElement;

                // Keeps one scan per distinct trimmed host IP, so results, ports and details for
                // the same host all land on the same object. A result with no host element is
                // added to whichever scan was current before it.
                var scanDictionary = new Dictionary<string, OpenVas5Scan>();
                var currentScan = new OpenVas5Scan();
                // The path is absolute: it expects a root report element that wraps a second
                // report element holding the results.
                var allNodes = rootNode.SelectNodes("/report/report/results/result");
                foreach (XmlNode node in allNodes)
                {
                    // Each result has its own try, so a malformed result is skipped without
                    // stopping the rest.
                    try
                    {
                        var result = new OpenVas5Result();
                        foreach (XmlNode childNode in node.ChildNodes)
                        {
                            if (childNode.Name == "host")
                            {
                                var ip = childNode.InnerText.Trim();
                                if (scanDictionary.ContainsKey(ip))
                                {
                                    currentScan = scanDictionary[ip];
                                }
                                else
                                {
                                    currentScan = new OpenVas5Scan();
                                    currentScan.ip = ip;
                                    scanDictionary.Add(ip, currentScan);
                                }
                            }
                            else if (childNode.Name == "port")
                            {
                                result.port = childNode.InnerText.Trim();
                            }
                            else if (childNode.Name == "threat")
                            {
                                result.threat = childNode.InnerText.Trim();
                            }
                            else if (childNode.Name == "description")
                            {
                                result.description = childNode.InnerText.Trim();
                            }
                            else if (childNode.Name == "nvt")
                            {
                                // The OID is cut from the element's serialized text, from after
                                // the first oid=" up to the next quote, rather than read through
                                // the attribute API.
                                result.nvtOid = NetworkAssessmentParser.GetStringBetween(childNode.OuterXml, "oid=\"", "\"").Trim();
                                foreach (XmlNode nvtNode in childNode.ChildNodes)
                                {
                                    if (nvtNode.Name == "name")
                                    {
                                        result.nvtName = nvtNode.InnerText.Trim();
                                    }
                                    else if (nvtNode.Name == "cvss_base")
                                    {
                                        // Unlike Scan.Parse, an empty cvss_base stays an empty
                                        // string here. DoCommonTasks then fails to parse it and
                                        // counts it as 0.
                                        result.nvtCvssBase = nvtNode.InnerText.Trim();
                                    }
                                    else if (nvtNode.Name == "risk_factor")
                                    {
                                        result.nvtRiskFactor = nvtNode.InnerText.Trim();
                                    }
                                    else if (nvtNode.Name == "cve")
                                    {
                                        result.nvtCve = nvtNode.InnerText.Trim();
                                    }
                                    else if (nvtNode.Name == "bid")
                                    {
                                        result.nvtBid = nvtNode.InnerText.Trim();
                                    }
                                }
                            }
                        }
                        // ParsePort has to run before the result is stored, because DoCommonTasks
                        // matches results to ports by the portDisplay and isUdp values it sets.
                        result.ParsePort();
                        currentScan.resultList.Add(result);
                    }
                    catch (Exception parsingException)
                    {

                    }
                }

                // Ports are read after results. A host that appears only here gets a new scan, so
                // it is still returned, with an empty result list.
                allNodes = rootNode.SelectNodes("/report/report/ports/port");
                foreach (XmlNode node in allNodes)
                {
                    try
                    {
                        // The host IP comes from the serialized port element: the text after its
                        // first <host> tag up to the next '<'.
                        var ip = Utility.GetStringBetween(node.OuterXml, "<host>", "<").Trim();
                        if (scanDictionary.ContainsKey(ip))
                        {
                            currentScan = scanDictionary[ip];
                        }
                        else
                        {
                            currentScan = new OpenVas5Scan();
                            currentScan.ip = ip;
                            scanDictionary.Add(ip, currentScan);
                        }

                        var port = new OpenVas5Port();
                        foreach (XmlNode childNode in node.ChildNodes)
                        {
                            if (childNode.Name == "threat")
                            {
                                port.threat = childNode.InnerText.Trim();
                                // The name is the port element's leading text, between the end of
                                // its start tag and the next '<', so '<port>www (80/tcp)<host>…'
                                // gives 'www (80/tcp)'. It is only set when a threat child exists,
                                // so a port without one keeps an empty name.
                                port.name = NetworkAssessmentParser.GetStringBetween(node.OuterXml, ">", "<").Trim();
                            }
                        }
                        // Sets portDisplay to name, which is the text DoCommonTasks compares with
                        // each result's port.
                        port.ParsePort();
                        currentScan.portList.Add(port);
                    }
                    catch (Exception parsingException)
                    {

                    }
                }

                //get hostname
                allNodes = rootNode.SelectNodes("/report/report/host/detail/name");
                // Each detail name node is checked for three detail kinds: hostname, best_os_txt
                // and MAC. The value sibling of a match is stored on the scan whose IP appears in
                // the enclosing host element.
                foreach (XmlNode node in allNodes)
                {
                    try
                    {
                        if (node.InnerText.Trim() == "hostname")
                        {
                            foreach (XmlNode childNode in node.ParentNode.ChildNodes)
                            {
                                try
                                {
                                    if (childNode.Name == "value")
                                    {
                                        // The IP is the text after the first <ip> tag in the
                                        // enclosing host element. An IP with no dictionary entry
                                        // makes the indexer throw, and the inner catch moves on to
                                        // later siblings. After a value is handled, break ends the
                                        // search.
                                        var ip = Utility.GetStringBetween(node.ParentNode.ParentNode.OuterXml, "<ip>", "<").Trim();
                                        if (ip != "")
                                        {
                                            currentScan = scanDictionary[ip];
                                            currentScan.hostname = childNode.InnerText.Trim();
                                        }
                                        break;
                                    }
                                }
                                catch (Exception hostNameEx)
                                {

                                }
                            }
                        }
                        else if (node.InnerText.Trim() == "best_os_txt")
                        {
                            foreach (XmlNode childNode in node.ParentNode.ChildNodes)
                            {
                                try
                                {
                                    if (childNode.Name == "value")
                                    {
                                        var ip = Utility.GetStringBetween(node.ParentNode.ParentNode.OuterXml, "<ip>", "<").Trim();
                                        if (ip != "")
                                        {
                                            currentScan = scanDictionary[ip];
                                            currentScan.bestOsText = childNode.InnerText.Trim();
                                        }
                                        break;
                                    }
                                }
                                catch (Exception bestOsEx)
                                {

                                }
                            }
                        }
                        else if (node.InnerText.Trim() == "MAC")
                        {
                            foreach (XmlNode childNode in node.ParentNode.ChildNodes)
                            {
                                try
                                {
                                    if (childNode.Name == "value")
                                    {
                                        // Same lookup as for hostname. The MAC text is stored as
                                        // found, without reformatting.
                                        var ip = Utility.GetStringBetween(node.ParentNode.ParentNode.OuterXml, "<ip>", "<").Trim();
                                        if (ip != "")
                                        {
                                            currentScan = scanDictionary[ip];
                                            currentScan.macAddress = childNode.InnerText.Trim();
                                        }
                                        break;
                                    }
                                }
                                catch (Exception macEx)
                                {

                                }
                            }
                        }
                    }
                    catch (Exception hostDetailEx)
                    {

                    }
                }

                //add scans from the dictionary
                foreach(var pair in scanDictionary)
                {
                    // Dictionary enumeration order is not guaranteed, so the hosts come back in no
                    // defined order until a caller sorts them, for example with
                    // OpenVas5ScanComparerByIp.
                    scans.Add(pair.Value);
                }

                // Totals and sorting wait until all hosts are collected, because port totals need
                // both a host's results and its ports.
                DoCommonTasks(scans);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
            return scans;
        }

        /// <summary>
        /// Counters are added to and never reset, so running this twice on the same scans doubles
        /// every total and count. Results are only matched against ports of the same scan.
        /// </summary>
        public static void DoCommonTasks(List<OpenVas5Scan> scanList)
        {
            try
            {
                //get cvss totals
                foreach (var scan in scanList)
                {
                    foreach (var result in scan.resultList)
                    {
                        //add this to total
                        double cvssBase = 0;
                        try
                        {
                            // A blank or non-numeric score counts as 0. For example, scores 5.0,
                            // 7.5 and blank on one host give a cvssTotal of 12.5.
                            if (!double.TryParse(result.nvtCvssBase, out cvssBase))
                            {
                                cvssBase = 0;
                            }
                        }
                        catch (Exception cvssParseEx)
                        { }

                        scan.cvssTotal += cvssBase;
                        foreach (var port in scan.portList)
                        {
                            // A result belongs to a port when its port text equals the port's
                            // display text and both agree on UDP. A result on 'general/tcp' with
                            // no such port entry only adds to the host total.
                            if (port.portDisplay == result.portDisplay && result.isUdp == port.isUdp)
                            {
                                port.cvssTotal += cvssBase;
                                // issueCount only counts results with a positive score. The threat
                                // counters count every matched result, whatever its score.
                                if (cvssBase > 0)
                                    port.issueCount++;
                                if (result.threat == "High")
                                    port.issueCountHigh++;
                                else if (result.threat == "Medium")
                                    port.issueCountMedium++;
                                else if (result.threat == "Low")
                                    port.issueCountLow++;
								else if (result.threat == "Log")
									port.issueCountLog++;
								else if (result.threat == "False Positive")
									port.issueCountFalsePositive++;
							}
                        }
                    }
                }

                foreach (var scan in scanList)
                {
                    foreach (var result in scan.resultList)
                    {
                        // Threat labels must match exactly, including case. Any other label, such
                        // as an empty threat, is counted nowhere.
                        if (result.threat == "High")
                            scan.resultHigh++;
                        else if (result.threat == "Medium")
                            scan.resultMedium++;
                        else if (result.threat == "Low")
                            scan.resultLow++;
						else if (result.threat == "Log")
							scan.resultLog++;
						else if (result.threat == "False Positive")
							scan.resultFalsePositive++;

					}
                }


                var resultByCvssComparer = new OpenVas5ResultByCvssComparer();
                var portByThreatComparer = new OpenVas5PortByThreatComparer();
                foreach (var scan in scanList)
                {
                    // Afterwards results run from highest CVSS down, and ports from highest threat
                    // rank down.
                    scan.resultList.Sort(resultByCvssComparer);
                    scan.portList.Sort(portByThreatComparer);
                }

            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
        }

        /// <summary>
        /// Read and parse failures are swallowed, leaving the caller's list as it was.
        /// </summary>
        public static void GetOpenVasScansFromFile(List<OpenVas5Scan> scans, string filename)
        {
            try
            {
                var data = System.IO.File.ReadAllText(filename);
                GetOpenVasScansFromData(scans, data);
            }
            catch
            {

            }
        }

        public static void GetOpenVasScansFromData(List<OpenVas5Scan> scans, string data)
        {
            try
            {

                // Appends rather than replaces, so scans from several inputs can be gathered in
                // one list.
                var generatedScans = ParseData(data);
                foreach (var scan in generatedScans)
                    scans.Add(scan);
            }
            catch
            {

            }
        }
    }
    /// <summary>
    /// One finding on one host: the raw port text, the threat label and the NVT fields as strings,
    /// plus port fields derived by ParsePort.
    /// </summary>
    public class OpenVas5Result
    {
        public string port = "";
        public string nvtOid = "";
        public string nvtName = "";
        /// <summary>
        /// Defaults to '0.0', so a result with no cvss_base element still parses as a zero score.
        /// </summary>
        public string nvtCvssBase = "0.0";
        public string nvtRiskFactor = "";
        public string nvtCve = "";
        public string nvtBid = "";
        public string threat = "";
        public string description = "";

        //"79"
        //"80"
        //"81"
        //"443"
        //"5666/tcp"
        // "general/IRC"
        public int portNum = 100000;
        public string portProtocol = "";
        public bool isUdp = false;
        public string portDisplay = "";

        public OpenVas5Result()
        {
        }

        /// <summary>
        /// Text with parentheses, such as 'www (80/tcp)', splits into portProtocol 'www', portNum
        /// 80 and isUdp false; 'domain (53/udp)' sets isUdp. Text without '(', such as
        /// 'general/tcp', is copied whole to portProtocol, and portNum keeps its 100000 default,
        /// which lies above any real port number. A non-numeric number part makes TryParse set
        /// portNum to 0.
        /// </summary>
        public void ParsePort()
        {
            if (port.Contains("("))
            {
                portProtocol = Utility.GetStringBefore(port, "(").Trim();
                var details = Utility.GetStringBetween(port, "(", ")").Trim();
                var portStr = Utility.GetStringBefore(details, "/").Trim();
                var prot = Utility.GetStringAfter(details, "/").Trim();
                Int32.TryParse(portStr, out portNum);
                if (prot.ToUpper() == "UDP")
                {
                    isUdp = true;
                }
            }
            else
            {
                portProtocol = port;
            }
            // portDisplay keeps the full original text, which is the key for matching results to
            // ports.
            portDisplay = port;
        }
    }
    /// <summary>
    /// One port entry on a host: the threat level from the report, plus totals and per-threat
    /// counts that DoCommonTasks fills from the matching results.
    /// </summary>
    public class OpenVas5Port
    {
        public string name = "";
        public string threat = "";
        public int portNum = 100000;
        public string portProtocol = "";
        public bool isUdp = false;
        public string portDisplay = "";
        public double cvssTotal = 0;
        public int issueCount = 0;
        public int issueCountHigh = 0;
        public int issueCountMedium = 0;
        public int issueCountLow = 0;
        public int issueCountLog = 0;
        public int issueCountFalsePositive = 0;

        public OpenVas5Port()
        {
        }

        /// <summary>
        /// Same split as OpenVas5Result.ParsePort, applied to name instead of port.
        /// </summary>
        public void ParsePort()
        {
            if (name.Contains("("))
            {
                portProtocol = Utility.GetStringBefore(name, "(").Trim();
                var details = Utility.GetStringBetween(name, "(", ")").Trim();
                var portStr = Utility.GetStringBefore(details, "/").Trim();
                var prot = Utility.GetStringAfter(details, "/").Trim();
                Int32.TryParse(portStr, out portNum);
                if (prot.ToUpper() == "UDP")
                {
                    isUdp = true;
                }
            }
            else
            {
                portProtocol = name;
            }
            portDisplay = name;
        }
    }
    /// <summary>
    /// Orders results by raw port text using culture-sensitive string comparison; identical text
    /// gives 0.
    /// </summary>
    class OpenVas5ResultComparer : IComparer<OpenVas5Result>
    {
        public int Compare(OpenVas5Result x, OpenVas5Result y)
        {
            try
            {
                if (x.port != y.port)
                    return string.Compare(x.port, y.port);
            }
            catch { }
            return 0;
        }
    }
    class OpenVas5ResultPortComparer : IComparer<OpenVas5Result>
    {
        public int Compare(OpenVas5Result x, OpenVas5Result y)
        {
            try
            {
                return string.Compare(x.port, y.port);
            }
            catch { }
            return 0;
        }
    }

    /// <summary>
    /// Orders ports by name text; OpenVas5Scan.Parse uses it to sort its port list.
    /// </summary>
    class OpenVas5PortComparer : IComparer<OpenVas5Port>
    {
        public int Compare(OpenVas5Port x, OpenVas5Port y)
        {
            try
            {
                return string.Compare(x.name, y.name);
            }
            catch { }
            return 0;
        }
    }

    /// <summary>
    /// Ranks threat labels case-insensitively as High 5, Medium 4, Low 3 and anything else 0, and
    /// returns -1 when x ranks higher, so higher threats sort first. High against Medium gives -1.
    /// Two Medium ports fall back to cvssTotal, higher first, and then to portDisplay text. A null
    /// threat throws inside the try and the pair compares as equal.
    /// </summary>
    public class OpenVas5PortByThreatComparer : IComparer<OpenVas5Port>
    {
        public int Compare(OpenVas5Port x, OpenVas5Port y)
        {
            try
            {
                var xSort = 0;
                var ySort = 0;
                if (x.threat.ToLower() == "high")
                    xSort = 5;
                else if (x.threat.ToLower() == "medium")
                    xSort = 4;
                else if (x.threat.ToLower() == "low")
                    xSort = 3;

                if (y.threat.ToLower() == "high")
                    ySort = 5;
                else if (y.threat.ToLower() == "medium")
                    ySort = 4;
                else if (y.threat.ToLower() == "low")
                    ySort = 3;

                if (xSort > ySort)
                    return -1;
                if (ySort > xSort)
                    return 1;

                //for same issues, sort by cvss score
                if (x.cvssTotal > y.cvssTotal)
                    return -1;
                if (y.cvssTotal > x.cvssTotal)
                    return 1;

                //if cvss is the same, sort by name
                return string.Compare(x.portDisplay, y.portDisplay);
            }
            catch { }
            return 0;
        }
    }

    /// <summary>
    /// Both scores are parsed on every call, and unparsable text counts as 0. Higher scores sort
    /// first, so 7.5 on '443' comes before 5.0 on '22'. Equal scores fall back to port text.
    /// </summary>
    public class OpenVas5ResultByCvssComparer : IComparer<OpenVas5Result>
    {
        public int Compare(OpenVas5Result x, OpenVas5Result y)
        {
            try
            {
                double xCvss = 0;
                double yCvss = 0;
                double.TryParse(x.nvtCvssBase, out xCvss);
                double.TryParse(y.nvtCvssBase, out yCvss);

                if (xCvss > yCvss)
                    return -1;
                if (yCvss > xCvss)
                    return 1;
                return string.Compare(x.port, y.port);
            }
            catch { }
            return 0;
        }
    }

    /// <summary>
    /// One host: its identity fields, its results and ports, and per-threat counters filled either
    /// by DoCommonTasks or by Parse.
    /// </summary>
    public class OpenVas5Scan
    {
        public string ip = "";
        public string hostname = "";
        public string bestOsText = "";
        public string macAddress = "";
        public List<OpenVas5Result> resultList = new List<OpenVas5Result>();
        public List<OpenVas5Port> portList = new List<OpenVas5Port>();
        public int resultHigh = 0;
        public int resultMedium = 0;
        public int resultLow = 0;
        public int resultLog = 0;
        public int resultFalsePositive = 0;

        public int totalIssuesHigh = 0;
        public int totalIssuesMedium = 0;
        public int totalIssuesLow = 0;
        public int totalIssuesLog = 0;
        public int totalIssuesFalsePositive = 0;

        public double cvssTotal = 0;

        public OpenVas5Scan()
        {
        }

        /// <summary>
        /// Reads a whole report into this scan. The first host element sets ip, threat counters are
        /// bumped as each result is read, and both lists are sorted by port text at the end. Unlike
        /// ParseData, it strips no wrapper or blank lines, lets decode and load errors reach the
        /// caller, and does not call DoCommonTasks, so port totals stay at zero.
        /// </summary>
        public void Parse(string result)
        {
            var xmlData = "";

            // This data should either look like: <report...> OR A base64 encoded string
            // We need to convert the base64 string to XML
            if (result.StartsWith("<report"))
            {
                xmlData = result;
            }
            else
            {
                byte[] bytes = Convert.FromBase64String(result);
                var encoding = Encoding.ASCII;
                xmlData = encoding.GetString(bytes);
            }

            var xml = NetworkAssessmentUtil.CleanXml(xmlData);

            var xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(xml);

            var rootNode = xmlDoc.DocumentElement;

            var allNodes = rootNode.SelectNodes("/report/report/results/result");
            foreach (XmlNode node in allNodes)
            {
                try
                {
                    var result1 = new OpenVas5Result();
                    foreach (XmlNode childNode in node.ChildNodes)
                    {
                        // Only the first host seen sets ip. Results naming other hosts are still
                        // added to this scan.
                        if (childNode.Name == "host" && ip == "")
                        {
                            ip = childNode.InnerText.Trim();
                        }
                        else if (childNode.Name == "port")
                        {
                            result1.port = childNode.InnerText.Trim();
                        }
                        else if (childNode.Name == "threat")
                        {
                            result1.threat = childNode.InnerText.Trim();
                        }
                        else if (childNode.Name == "description")
                        {
                            result1.description = childNode.InnerText.Trim();
                        }
                        else if (childNode.Name == "nvt")
                        {
                            result1.nvtOid = NetworkAssessmentParser.GetStringBetween(childNode.OuterXml, "oid=\"", "\"").Trim();
                            foreach (XmlNode nvtNode in childNode.ChildNodes)
                            {
                                if (nvtNode.Name == "name")
                                {
                                    result1.nvtName = nvtNode.InnerText.Trim();
                                }
                                else if (nvtNode.Name == "cvss_base")
                                {
                                    result1.nvtCvssBase = nvtNode.InnerText.Trim();
                                    // Here an empty score is normalised to '0.0', so it parses as
                                    // zero later.
                                    if (result1.nvtCvssBase == "")
                                        result1.nvtCvssBase = "0.0";
                                }
                                else if (nvtNode.Name == "risk_factor")
                                {
                                    result1.nvtRiskFactor = nvtNode.InnerText.Trim();
                                }
                                else if (nvtNode.Name == "cve")
                                {
                                    result1.nvtCve = nvtNode.InnerText.Trim();
                                }
                                else if (nvtNode.Name == "bid")
                                {
                                    result1.nvtBid = nvtNode.InnerText.Trim();
                                }
                            }
                        }
                    }
                    // Uses the same exact-case labels as DoCommonTasks, counting each result as it
                    // is read.
                    if (result1.threat == "High")
                        resultHigh++;
                    else if (result1.threat == "Medium")
                        resultMedium++;
                    else if (result1.threat == "Low")
                        resultLow++;
					else if (result1.threat == "Log")
						resultLog++;
					else if (result1.threat == "False Positive")
						resultFalsePositive++;
					result1.ParsePort();
                    this.resultList.Add(result1);
                }
                catch (Exception parsingException)
                {

                }
            }

            allNodes = rootNode.SelectNodes("/report/report/ports/port");
            foreach (XmlNode node in allNodes)
            {
                try
                {
                    var port1 = new OpenVas5Port();
                    foreach (XmlNode childNode in node.ChildNodes)
                    {
                        if (childNode.Name == "threat")
                        {
                            port1.threat = childNode.InnerText.Trim();
                            port1.name = NetworkAssessmentParser.GetStringBetween(node.OuterXml, ">", "<").Trim();
                        }
                    }
                    port1.ParsePort();
                    portList.Add(port1);
                }
                catch (Exception parsingException)
                {

                }
            }

            allNodes = rootNode.SelectNodes("/report/report/host/detail/name");
            foreach (XmlNode node in allNodes)
            {
                if (node.InnerText.Trim() == "hostname")
                {
                    foreach (XmlNode childNode in node.ParentNode.ChildNodes)
                    {
                        try
                        {
                            if (childNode.Name == "value")
                            {
                                // Each value sibling of each hostname detail is written in turn,
                                // so the last one in document order wins.
                                this.hostname = childNode.InnerText.Trim();
                            }
                        }
                        catch (Exception hostNameEx)
                        {

                        }
                    }
                }
            }

            if (ip == "")
            {
                allNodes = rootNode.SelectNodes("/report/report/task/name");
                try
                {
                    var names = allNodes[0].InnerText.Trim().Split('|');
                    if (names.Length == 3)
                        ip = names[2];
                }
                catch { }
            }

            var resultPortComparer = new OpenVas5ResultPortComparer();
            // Sorts by port text and port name, not by score as DoCommonTasks does.
            resultList.Sort(resultPortComparer);

            var portComparer = new OpenVas5PortComparer();
            portList.Sort(portComparer);
        }

        /// <summary>
        /// Resets the three totals to zero first, so a null array yields zeros. Log and False
        /// Positive counts are left out.
        /// </summary>
        public static void GetScanCategoryCount(ref int totalScansHigh,
        ref int totalScansMedium,
        ref int totalScansLow, OpenVas5Scan[] scans)
        {
            totalScansHigh = 0;
            totalScansMedium = 0;
            totalScansLow = 0;
            if (scans != null)
            {
                foreach (var scan in scans)
                {
                    totalScansHigh += scan.resultHigh;
                    totalScansMedium += scan.resultMedium;
                    totalScansLow += scan.resultLow;
                }
            }
        }
    }

    class OpenVas5ScanComparerByIp : IComparer<OpenVas5Scan>
    {
        public int Compare(OpenVas5Scan x, OpenVas5Scan y)
        {
            try
            {
                var xOctets = x.ip.Split('.');
                var yOctets = y.ip.Split('.');

                for (var i = 0; i < 4; i++)
                {
                    var xVal = 0;
                    var yVal = 0;
                    Int32.TryParse(xOctets[i], out xVal);
                    Int32.TryParse(yOctets[i], out yVal);

                    if (xVal != yVal)
                        return xVal - yVal;
                }
            }
            catch { }
            return string.Compare(x.hostname, y.hostname);
        }
    }

    /// <summary>
    /// Orders by cvssTotal ascending, lowest first; equal totals return 0.
    /// </summary>
    class OpenVas5ScanComparerByCvss : IComparer<OpenVas5Scan>
    {
        public int Compare(OpenVas5Scan x, OpenVas5Scan y)
        {
            try
            {
                if (x.cvssTotal > y.cvssTotal)
                    return 1;
                else if (x.cvssTotal < y.cvssTotal)
                    return -1;
            }
            catch { }
            return 0;
        }
    }
}
