/*
 * Converts an assessment XML document into a NetworkAssessmentModel, then links and derives data
 * across its sections. ParseXml loads raw bytes, and ParseXmlDocument walks the children of the
 * single Root element, passing each known section to a Process method. Those methods build model
 * objects from child element names and mostly swallow exceptions, so one bad record is dropped
 * without stopping the parse. ParseComputerNode is shared by domain computers and scan rows, and
 * it fills the static dnsToComputerMapping that SetNonAD reads later. After the walk,
 * DoFinalParseTasks sorts, links and detects products, so it must run after every section is
 * parsed.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Xml;
using System.IO;
using System.Threading;
using System.Globalization;
using System.Drawing;

namespace NetworkAssessment
{
    public class NetworkAssessmentParser
    {
        /// <summary>
        /// Copies the bytes into a MemoryStream and loads them into an XmlDocument, then hands all
        /// model building to ParseXmlDocument. A null array throws at xmlString.Length before
        /// anything is read, and malformed XML throws XmlException from Load; neither is caught
        /// here.
        /// </summary>
        public static NetworkAssessmentModel ParseXml(byte[] xmlString)
        {
            // The stream grows to fit the copied bytes; the caller's array is not referenced after
            // the Write call.
            MemoryStream s = new MemoryStream();
            s.Write(xmlString, 0, xmlString.Length);
            // Writing leaves the position at the end of the stream, so the reader must be rewound
            // or it would see an empty document.
            s.Seek(0, SeekOrigin.Begin);

            // XmlTextReader is created directly so its resolver can be switched off before
            // XmlDocument.Load reads anything.
            XmlTextReader xTextReader = new XmlTextReader(s);
            // With a null resolver, external DTDs and entities referenced by the document are not
            // fetched while loading.
            xTextReader.XmlResolver = null;
            XmlDocument xDoc = new XmlDocument();
            xDoc.Load(xTextReader);
            return ParseXmlDocument(xDoc);
        }

        /// <summary>
        /// Bit flags for a printer's attributes value. ParsePrinterNode ANDs the parsed number with
        /// LOCAL, NETWORK and DEFAULT, and it sets the matching boolean when every bit of the flag
        /// is present.
        /// </summary>
        private const uint PRINTER_ATTRIBUTE_QUEUED       = 0x00000001;
        private const uint PRINTER_ATTRIBUTE_DIRECT       = 0x00000002;
        private const uint PRINTER_ATTRIBUTE_DEFAULT      = 0x00000004;
        private const uint PRINTER_ATTRIBUTE_SHARED       = 0x00000008;
        private const uint PRINTER_ATTRIBUTE_NETWORK      = 0x00000010;
        private const uint PRINTER_ATTRIBUTE_HIDDEN       = 0x00000020;
        private const uint PRINTER_ATTRIBUTE_LOCAL        = 0x00000040;
        private const uint PRINTER_ATTRIBUTE_ENABLE_DEVQ  = 0x00000080;
        private const uint PRINTER_ATTRIBUTE_KEEPPRINTEDJOBS = 0x00000100;
        private const uint PRINTER_ATTRIBUTE_DO_COMPLETE_FIRST = 0x00000200;
        private const uint PRINTER_ATTRIBUTE_WORK_OFFLINE = 0x00000400;
        private const uint PRINTER_ATTRIBUTE_ENABLE_BIDI  = 0x00000800;
        private const uint PRINTER_ATTRIBUTE_RAW_ONLY     = 0x00001000;
        private const uint PRINTER_ATTRIBUTE_PUBLISHED    = 0x00002000;
        private const uint PRINTER_ATTRIBUTE_FAX          = 0x00004000;
        private const uint PRINTER_ATTRIBUTE_TS           = 0x00008000;
        private const uint PRINTER_ATTRIBUTE_PUSHED_USER  = 0x00020000;
        private const uint PRINTER_ATTRIBUTE_PUSHED_MACHINE = 0x00040000;
        private const uint PRINTER_ATTRIBUTE_MACHINE      = 0x00080000;
        private const uint PRINTER_ATTRIBUTE_FRIENDLY_NAME = 0x00100000;

        /// <summary>
        /// Parses an already loaded document. It resets the shared DNS map, applies the document's
        /// culture, dispatches each Root child by exact element name, runs DoFinalParseTasks and
        /// restores the caller's culture. Unknown element names are ignored. Sections are handled
        /// in document order, so a section that reads a value set by another one (mbsas reads
        /// Protocol) depends on that order.
        /// </summary>
        public static NetworkAssessmentModel ParseXmlDocument(XmlDocument xDoc)
        {
            // dnsToComputerMapping is static and keeps entries between calls, so it is emptied
            // first. Without this, host names from a previously parsed document could attach that
            // document's computers to this document's scan records in SetNonAD.
            dnsToComputerMapping.Clear();

            // The caller's culture is saved so it can be put back at the end. The culture set
            // below changes how ParseDate, TimeSpan.Parse, DateTime.TryParse and the date-to-text
            // conversions behave for the whole parse.
            CultureInfo saveCulture = Thread.CurrentThread.CurrentCulture;
            
            //Create the NetworkAssessment object that will hold all our parsed info
            NetworkAssessmentModel assessment = new NetworkAssessmentModel();

            //Get the root node
            XmlNodeList rootNodes = xDoc.GetElementsByTagName("Root");
            // The culture is read by XPath before the main loop, so it applies to every section,
            // including sections placed before the culture element. A missing or empty value
            // leaves the current culture alone. A name CultureInfo does not know makes its
            // constructor throw, and nothing here catches that.
            XmlNode culture = xDoc.SelectSingleNode("/Root/culture");
            string cultureName = "";
            if(culture!=null)
                cultureName = culture.InnerText;
            if(!string.IsNullOrEmpty(cultureName))
                Thread.CurrentThread.CurrentCulture = new CultureInfo(cultureName);

            //Should always be true in the xml data layout
            if (rootNodes.Count == 1)
            {
                //Parse the nodes into objects
                XmlNode rootNode = rootNodes[0];
                // Children are matched by exact, case-sensitive element name. A repeated section
                // mostly replaces the earlier result, because most Process methods allocate a
                // fresh list. dhcpServers and arpTable add to existing collections instead.
                foreach (XmlNode childNode in rootNode.ChildNodes)
                {
                    if (childNode.Name == "domains")
                    {
                        // Domains must exist before DoFinalParseTasks, which iterates
                        // assessment.Domains. Computers parsed inside a domain also register their
                        // DNS names in dnsToComputerMapping.
                        ProcessDomains(childNode, assessment);
                    }
                    else if (childNode.Name == "dhcpServers")
                    {
                        // ProcessDhcpServers appends to assessment.DhcpServers instead of
                        // allocating it, so several dhcpServers sections accumulate.
                        ProcessDhcpServers(childNode, assessment);
                    }
                    else if (childNode.Name == "arpTable")
                    {
                       // ARP rows are merged into the existing ArpTable dictionary, and the first
                       // MAC seen for an address wins.
                       ProcessArpTable(childNode, assessment);
                    }
                    else if (childNode.Name == "sqlservers")
                    {
                        ProcessSqlServers(childNode, assessment);
                    }
                    else if (childNode.Name == "network")
                    {
                        // Network rows become ScanRecords. Their windowsComputer children go
                        // through the same ParseComputerNode as domain computers, so they also
                        // feed the shared DNS map.
                        ProcessNetwork(childNode, assessment);
                    }
                    else if (childNode.Name == "whois")
                    {
                        // Only the text of an output child is kept, and the last output child
                        // wins.
                        ProcessWhois(childNode, assessment);
                    }
                    else if (childNode.Name == "ExternalDomains")
                    {
                        ProcessExternalDomains(childNode, assessment);
                    }
                    else if (childNode.Name == "mxrecords")
                    {
                        ProcessMx(childNode, assessment);
                    }
                    else if (childNode.Name == "eventlogs")
                    {
                        ProcessEventLogs(childNode, assessment);
                    }
                    else if (childNode.Name == "internetAccess")
                    {
                        // ProcessInternetAccess creates InternetAccess before it reaches the ndts
                        // child, which ProcessNdts needs in order to store its speed summaries.
                        ProcessInternetAccess(childNode, assessment);
                    }
                    else if (childNode.Name == "mbsa")
                    {
                        // This is the flat mbsa layout with one row per computer; the mbsas branch
                        // below handles per-range data.
                        ProcessMsba(childNode, assessment);
                    }
                    else if (childNode.Name == "mbsas")
                    {
                        // ProcessMbsaRanges chooses between the old and new row formats using
                        // assessment.Protocol. It therefore sees only a protocol element that came
                        // earlier among Root's children.
                        ProcessMbsaRanges(childNode, assessment);
                    }
                    else if (childNode.Name == "run-options")
                    {
                        // Run options fill both the runOptions dictionary and the dedicated option
                        // booleans.
                        ProcessOptions(childNode, assessment);
                    }
                    else if (childNode.Name == "ran-as")
                    {
                        ProcessRanAs(childNode, assessment);
                    }
                    else if (childNode.Name == "guid")
                    {
                        // The guid text is stored exactly as found, without trimming or
                        // validation.
                        assessment.Guid = childNode.InnerText;
                    }
                    else if (childNode.Name == "protocol")
                    {
                        // Convert.ToInt32 throws on empty or non-numeric text. This loop does not
                        // catch it, so a bad protocol value ends the whole parse with an
                        // exception.
                        assessment.Protocol = Convert.ToInt32(childNode.InnerText);
                    }
                    else if (childNode.Name == "culture")
                    {
                        // This only records the culture name on the model. The thread culture was
                        // already switched from /Root/culture before the loop, so this branch
                        // changes no parsing.
                        assessment.Culture = childNode.InnerText;
                    }
                    else if (childNode.Name == "Run_date")
                    {
                        // ParseDate uses the culture applied above, and it returns DateTime.Now
                        // when the text does not parse.
                        assessment.RunDate = ParseDate(childNode.InnerText);
                    }
                    else if (childNode.Name == "log")
                    {
                        // A log line containing '-mbsa -updates' switches the updates option on,
                        // but only while no explicit mbsaUpdates run option has been seen. A
                        // run-options section that comes after the log still overwrites the value
                        // with its own.
                        if (!assessment.MbsaUpdatesOptionFound)
                        {
                            if (childNode.InnerText.Contains("-mbsa -updates"))
                                assessment.MbsaUpdatesOption = true;
                        }
                    }
                }
            }

            // Sorting, linking and product detection run on the complete model, because each pass
            // needs every domain and scan record to be present.
            DoFinalParseTasks(assessment);
            // Puts the caller's culture back before the model is returned.
            Thread.CurrentThread.CurrentCulture = saveCulture;

            return assessment;
        }

        /// <summary>
        /// Runs the post-parse passes in a fixed order: per-domain policy linking, sorting and DNS
        /// merging, then domain sorting, group and user sorting, and group membership resolution.
        /// After that it marks non-domain scan rows and detects service and application products.
        /// SetNonAD comes before the product mappers because it can attach a WindowsComputer to
        /// scan records, and MapServiceProductsForComputers then inspects those computers too.
        /// </summary>
        public static void DoFinalParseTasks(NetworkAssessmentModel rValue)
        {
            // DoCommonDomainTasks runs before SortDomains. SortDomains replaces the Domains list
            // and leaves out domains whose names repeat ignoring case, and those domains are still
            // processed here first.
            foreach (Domain d in rValue.Domains)
                DoCommonDomainTasks(d);
            SortDomains(rValue);

            // SortGroupsAndUsers sorts Users again with UserDisplayNameComparer, so the order by
            // user name set in DoCommonDomainTasks does not survive.
            SortGroupsAndUsers(rValue);
            SetGroupsForUser(rValue);
            SetNonAD(rValue);
            MapServiceProductsForComputers(rValue);
            MapAppProductsForComputers(rValue);
        }

        /// <summary>
        /// Marks each scan record as inside or outside the parsed domains. Where possible, it also
        /// attaches the Computer that registered the record's host name. NonAd is overwritten with
        /// the text 'True' or 'False', so any non-ad value read from the XML is discarded.
        /// </summary>
        public static void SetNonAD(NetworkAssessmentModel data)
        {
            foreach (ScanRecord sr in data.ScanRecords)
            {
                try
                {
                    // Only records without a parsed windowsComputer are linked through the DNS
                    // map; an existing link is never replaced.
                    if (sr.WindowsComputer == null)
                    {
                        // Example: scan hostname 'PC1.corp' becomes key 'pc1.corp', which matches
                        // a computer whose DNS_Entries listed 'pc1.corp'. A null Hostname throws
                        // from ToLower, and the empty catch just leaves that record unlinked.
                        string key = sr.Hostname.ToLower();
                        if (dnsToComputerMapping.ContainsKey(key))
                            sr.WindowsComputer = dnsToComputerMapping[key];
                    }
                }
                catch { }

                // The record starts as 'True' and becomes 'False' only when some domain claims its
                // IP or host name.
                sr.NonAd = "True";

                bool foundInAD = false;
                foreach (Domain d in data.Domains)
                {
                    // Domain.HaveIpOrHostname decides membership, and the first matching domain
                    // ends the search.
                    if (d.HaveIpOrHostname(sr.Ip, sr.Hostname))
                    {
                        foundInAD = true;
                        break;
                    }
                }

                if (foundInAD)
                    sr.NonAd = "False";
                else
                {
                    // For a record outside every domain that has a linked computer, an empty
                    // IpAddresses or Name on that computer is filled from the scan row. The map
                    // holds the same Computer object the domain's list holds, so the domain's copy
                    // shows these values too.
                    if (sr.WindowsComputer != null)
                    {
                        if(sr.WindowsComputer.IpAddresses == "")
                            sr.WindowsComputer.IpAddresses = sr.Ip;

                        if (sr.WindowsComputer.Name == "")
                            sr.WindowsComputer.Name = sr.Hostname;
                    }
                }
            }
        }

        /// <summary>
        /// Replaces assessment.InternetAccess with a new object and copies the known children as
        /// text. ProcessNdts later overwrites UploadSpeed and DownloadSpeed with its own summaries.
        /// So whichever comes later in the XML wins: the ndts element or the uploadSpeed and
        /// downloadSpeed elements.
        /// </summary>
        public static void ProcessInternetAccess(XmlNode internetAccessNode, NetworkAssessmentModel assessment)
        {
            assessment.InternetAccess = new InternetAccess();
            foreach (XmlNode node in internetAccessNode.ChildNodes)
            {
                if (node.Name == "msToGoogle")
                {
                    assessment.InternetAccess.MsToGoogle = node.InnerText;
                }
                else if (node.Name == "msToYahoo")
                {
                    assessment.InternetAccess.MsToYahoo = node.InnerText;
                }
                else if (node.Name == "tracerouteToGoogle")
                {
                    assessment.InternetAccess.TracerouteToGoogle = node.InnerText;
                }
                else if (node.Name == "downloadSpeed")
                {
                    assessment.InternetAccess.DownloadSpeed = node.InnerText;
                }
                else if (node.Name == "uploadSpeed")
                {
                    assessment.InternetAccess.UploadSpeed = node.InnerText;
                }
                else if (node.Name == "ndts")
                {
                    // The new InternetAccess object already exists here, which ProcessNdts
                    // requires when it writes ndtServerSuccess and the speed summaries.
                    ProcessNdts(node, assessment);
                }
            }
        }

        /// <summary>
        /// Builds a new flat Msba list from the row children, copying computer, ip and assessment
        /// text. A row is added even when it has none of those fields, and any earlier list is
        /// replaced.
        /// </summary>
        public static void ProcessMsba(XmlNode msbaNode, NetworkAssessmentModel assessment)
        {
            assessment.Msbas = new  List<Msba>();
            foreach (XmlNode node in msbaNode.ChildNodes)
            {
                if (node.Name == "row")
                {
                    Msba mbsa = new Msba();
                    foreach (XmlNode child in node.ChildNodes)
                    {
                        if (child.Name == "computer")
                        {
                            mbsa.Computer = child.InnerText;
                        }
                        else if (child.Name == "ip")
                        {
                            mbsa.Ip = child.InnerText;
                        }
                        else if (child.Name == "assessment")
                        {
                            mbsa.Assessment = child.InnerText;
                        }
                    }
                    assessment.Msbas.Add(mbsa);
                }
            }
        }

        /// <summary>
        /// Parses the mbsas section into one MsbaRange per mbsa element. For Protocol below 5 it
        /// uses the structured layout read by ProcessMbsaRangesOld. Newer documents carry the
        /// tool's raw text in rawOutput, passwordOutput and updatesOutput, and the ParseMbsa*
        /// methods read that text line by line.
        /// </summary>
        public static void ProcessMbsaRanges(XmlNode mbsaRangesNode, NetworkAssessmentModel assessment)
        {
            if (assessment.Protocol < 5)
            {
                ProcessMbsaRangesOld(mbsaRangesNode, assessment);
            }
            else
            {
                // One flag is shared by every range and row, so any update issue parsed anywhere
                // sets HaveMbsaPatches for the whole assessment.
                bool haveMbsaPatches = false; //default to false until we get one
                assessment.MsbaRanges = new List<MsbaRange>();
                foreach (XmlNode node in mbsaRangesNode.ChildNodes)
                {
                    if (node.Name == "mbsa")
                    {
                        MsbaRange range = new MsbaRange();
                        range.Msbas = new List<Msba>();
                        foreach (XmlNode child in node.ChildNodes)
                        {
                            if (child.Name == "range")
                            {
                                range.Range = child.InnerText;
                            }
                            else if (child.Name == "row")
                            {
                                // mbsa starts null. The raw parser returns either a new object or
                                // null. The password and updates parsers take mbsa by ref and
                                // create an object when it is still null.
                                Msba mbsa = null;
                                foreach (XmlNode row in child.ChildNodes)
                                {
                                    if (row.Name == "rawOutput")
                                    {
                                        // The assignment replaces any object the password or
                                        // updates parser built earlier in the same row. Their data
                                        // is kept only when rawOutput comes first or is absent;
                                        // when rawOutput fails, mbsa becomes null again.
                                        mbsa = ParseMbsaRawOutput(row.InnerText, ref haveMbsaPatches);
                                    }
                                    else if(row.Name == "passwordOutput")
                                    {
                                        // Passed by ref so that a null mbsa can be replaced by a
                                        // new Msba inside the call and seen back in this loop.
                                        ParseMbsaPasswordOutput(ref mbsa, row.InnerText);
                                    }
                                    else if (row.Name == "updatesOutput")
                                    {
                                        ParseMbsaUpdatesOutput(ref mbsa, row.InnerText, ref haveMbsaPatches);
                                    }
                                }
                                // Rows without an Assessment are dropped. ParseMbsaUpdatesOutput
                                // fills AssessmentUpdates rather than Assessment, so a row that
                                // holds only updatesOutput never reaches the range.
                                if (mbsa != null && !String.IsNullOrEmpty(mbsa.Assessment))
                                    range.Msbas.Add(mbsa);
                            }
                        }
                        // A range is added even when none of its rows survived, so its Range text
                        // still appears with an empty Msbas list.
                        assessment.MsbaRanges.Add(range);
                    }
                }
                // Set once after all ranges, so the value reflects every row that was read.
                assessment.HaveMbsaPatches = haveMbsaPatches;
            } 
       }

        /// <summary>
        /// Reads the older layout, in which each row already has computer, ip and assessment
        /// children and an issues list of issue/score/result rows. Every row is kept, with no test
        /// for an empty assessment, and HaveMbsaPatches is not touched on this path.
        /// </summary>
        public static void ProcessMbsaRangesOld(XmlNode mbsaRangesNode, NetworkAssessmentModel assessment)
        {
            assessment.MsbaRanges = new List<MsbaRange>();
            foreach (XmlNode node in mbsaRangesNode.ChildNodes)
            {
                if (node.Name == "mbsa")
                {
                    MsbaRange range = new MsbaRange();
                    range.Msbas = new List<Msba>();
                    foreach (XmlNode child in node.ChildNodes)
                    {
                        if (child.Name == "range")
                        {
                            range.Range = child.InnerText;
                        }
                        else if (child.Name == "row")
                        {
                            Msba mbsa = new Msba();
                            foreach (XmlNode mbsaNode in child.ChildNodes)
                            {
                                if (mbsaNode.Name == "computer")
                                {
                                    mbsa.Computer = mbsaNode.InnerText;
                                }
                                else if (mbsaNode.Name == "ip")
                                {
                                    mbsa.Ip = mbsaNode.InnerText;
                                }
                                else if (mbsaNode.Name == "assessment")
                                {
                                    mbsa.Assessment = mbsaNode.InnerText;
                                }
                                else if (mbsaNode.Name == "issues")
                                {
                                    // Only row children of issues become MbsaIssue entries, and
                                    // each field stays the raw text from the XML.
                                    foreach (XmlNode rowNode in mbsaNode.ChildNodes)
                                    {
                                        if (rowNode.Name == "row")
                                        {
                                            MbsaIssue issue = new MbsaIssue();
                                            foreach (XmlNode issueNode in rowNode.ChildNodes)
                                            {
                                                if (issueNode.Name == "issue")
                                                {
                                                    issue.Issue = issueNode.InnerText;
                                                }
                                                else if (issueNode.Name == "score")
                                                {
                                                    issue.Score = issueNode.InnerText;
                                                }
                                                else if (issueNode.Name == "result")
                                                {
                                                    issue.Result = issueNode.InnerText;
                                                }
                                            }
                                            mbsa.IssueList.Add(issue);
                                        }
                                    }

                                }
                            }
                            // Unlike the newer path, rows are added whether or not assessment was
                            // present.
                            range.Msbas.Add(mbsa);
                        }
                    }
                    assessment.MsbaRanges.Add(range);
                }
            }
        }



        /// <summary>
        /// Records each run option in two places: in runOptions, keyed by the lower-cased element
        /// name, and in the dedicated boolean for the names it knows. Only the exact text 'yes'
        /// counts as true, so 'Yes', 'YES' or 'true' all give false.
        /// </summary>
        public static void ProcessOptions(XmlNode optionNode, NetworkAssessmentModel assessment)
        {
            foreach (XmlNode node in optionNode.ChildNodes)
            {
                try
                {
                    // The first occurrence of a name wins in runOptions because ContainsKey skips
                    // duplicates. The dedicated booleans below take the last occurrence instead.
                    string key = node.Name.ToLower();
                    if (!assessment.runOptions.ContainsKey(key))
                        assessment.runOptions.Add(key, node.InnerText == "yes");
                }
                catch {}


                if (node.Name == "dc")
                {
                    assessment.DcOption = (node.InnerText == "yes");
                }
                else if (node.Name == "eventlogs")
                {
                    assessment.EventlogOption = (node.InnerText == "yes");
                }
                else if (node.Name == "network")
                {
                    assessment.NetworkOption = (node.InnerText == "yes");
                }
                else if (node.Name == "sql")
                {
                    assessment.SqlOption = (node.InnerText == "yes");
                }
                else if (node.Name == "whois")
                {
                    assessment.WhoisOption = (node.InnerText == "yes");
                }
                else if (node.Name == "mbsa")
                {
                    assessment.MbsaOption = (node.InnerText == "yes");
                }
                else if (node.Name == "mbsaUpdates")
                {
                    assessment.MbsaUpdatesOption = (node.InnerText == "yes");
                    // Records that an explicit option was given, so later log elements in
                    // ParseXmlDocument stop inferring the updates option from command-line text.
                    assessment.MbsaUpdatesOptionFound = true;
                }
            }
        }

        /// <summary>
        /// Replaces EventLogs and parses each log child; other child names are ignored.
        /// </summary>
        public static void ProcessEventLogs(XmlNode eventlogNode, NetworkAssessmentModel assessment)
        {
            assessment.EventLogs = new List<EventLog>();
            foreach (XmlNode child in eventlogNode.ChildNodes)
            {
                if (child.Name == "log")
                    ProcessEventLog(child, assessment);
            }
        }

        /// <summary>
        /// Builds one EventLog from its name and entry children, keeping every Event field as raw
        /// text, including date, time and count. The log is added only after its loop finishes, so
        /// an exception drops the whole log without any report.
        /// </summary>
        public static void ProcessEventLog(XmlNode baseNode, NetworkAssessmentModel assessment)
        {
            try
            {
                if (baseNode == null)
                    return;

                EventLog eventLog = new EventLog();
                eventLog.Events = new List<Event>();
                foreach (XmlNode node in baseNode.ChildNodes)
                {
                    if (node.Name == "name")
                    {
                        eventLog.Name = node.InnerText;
                    }
                    else if (node.Name == "entry")
                    {
                        Event entry = new Event();
                        foreach (XmlNode entryNode in node.ChildNodes)
                        {
                            if (entryNode.Name == "type")
                            {
                                entry.Type = entryNode.InnerText;
                            }
                            else if (entryNode.Name == "date")
                            {
                                entry.Date = entryNode.InnerText;
                            }
                            else if (entryNode.Name == "time")
                            {
                                entry.Time = entryNode.InnerText;
                            }
                            else if (entryNode.Name == "source")
                            {
                                entry.Source = entryNode.InnerText;
                            }
                            else if (entryNode.Name == "eventid")
                            {
                                entry.Eventid = entryNode.InnerText;
                            }
                            else if (entryNode.Name == "message")
                            {
                                entry.Message = entryNode.InnerText;
                            }
                            else if (entryNode.Name == "count")
                            {
                                entry.Count = entryNode.InnerText;
                            }
                        }
                        // Each entry is added even when none of its children were recognized, so
                        // an Event can have all fields unset.
                        eventLog.Events.Add(entry);
                    }
                }

                assessment.EventLogs.Add(eventLog);
            }
            catch { }
        }

        /// <summary>
        /// Keeps the text of the output child. With several output children the last one wins, and
        /// with none, Whois keeps whatever value it had before.
        /// </summary>
        public static void ProcessWhois(XmlNode whoisNode, NetworkAssessmentModel assessment)
        {
            foreach (XmlNode child in whoisNode.ChildNodes)
            {
                if (child.Name == "output")
                {
                    assessment.Whois = child.InnerText;
                }
            }
        }

        /// <summary>
        /// Replaces ExternalDomains and parses each ExternalDomain child; each domain is added only
        /// when its own parse completes.
        /// </summary>
        public static void ProcessExternalDomains(XmlNode externalDomainsNode, NetworkAssessmentModel assessment)
        {
            assessment.ExternalDomains = new List<ExternalDomain>();
            foreach (XmlNode child in externalDomainsNode.ChildNodes)
            {
                if (child.Name == "ExternalDomain")
                    ProcessExternalDomain(child, assessment);
            }
        }

        /// <summary>
        /// Builds one ExternalDomain from its domain, whois and mxrecords children. Every child of
        /// mxrecords becomes a DnsRecord whatever its element name, and unknown record children are
        /// ignored. Any exception drops this domain only.
        /// </summary>
        public static void ProcessExternalDomain(XmlNode baseNode, NetworkAssessmentModel assessment)
        {
            try
            {
                if (baseNode == null)
                    return;

                ExternalDomain externalDomain = new ExternalDomain();
                foreach (XmlNode node in baseNode.ChildNodes)
                {
                    if (node.Name == "domain")
                    {
                        externalDomain.Name = node.InnerText;
                    }
                    else if (node.Name == "whois")
                    {
                        externalDomain.Whois = node.InnerText;
                    }
                    else if (node.Name == "mxrecords")
                    {
                        // Each mxrecords element starts a fresh list, so a repeated element keeps
                        // only the last one's records.
                        externalDomain.MxRecords = new List<DnsRecord>();
                        foreach (XmlNode rowNode in node.ChildNodes)
                        {
                            //Row
                            DnsRecord dnsRec = new DnsRecord();

                            foreach (XmlNode record in rowNode.ChildNodes)
                            {
                                if (record.Name == "name")
                                {
                                    dnsRec.Hostname = record.InnerText;
                                }
                                else if (record.Name == "preference")
                                {
                                    dnsRec.Preference = record.InnerText;
                                }
                                else if (record.Name == "ttl")
                                {
                                    dnsRec.Ttl = record.InnerText;
                                }
                            }

                            externalDomain.MxRecords.Add(dnsRec);
                        }
                    }
                }

                assessment.ExternalDomains.Add(externalDomain);
            }
            catch { }
        }

        /// <summary>
        /// Replaces MxRecords with one DnsRecord per mx child, keeping name, preference and ttl as
        /// text. Unlike the external-domain variant, children with other names are skipped.
        /// </summary>
        public static void ProcessMx(XmlNode mxrecordNode, NetworkAssessmentModel assessment)
        {
            assessment.MxRecords = new List<DnsRecord>();
            foreach (XmlNode child in mxrecordNode.ChildNodes)
            {
                if (child.Name == "mx")
                {
                    DnsRecord dnsRecord = new DnsRecord();
                    foreach (XmlNode node in child.ChildNodes)
                    {
                        if (node.Name == "name")
                        {
                            dnsRecord.Hostname = node.InnerText;
                        }
                        else if (node.Name == "preference")
                        {
                            dnsRecord.Preference = node.InnerText;
                        }
                        else if (node.Name == "ttl")
                        {
                            dnsRecord.Ttl = node.InnerText;
                        }
                    }
                    assessment.MxRecords.Add(dnsRecord);
                }
            }
        }

        /// <summary>
        /// Replaces ScanRecords, so SetNonAD and the product mappers see rows from the last network
        /// section only.
        /// </summary>
        public static void ProcessNetwork(XmlNode networkNode, NetworkAssessmentModel assessment)
        {
            assessment.ScanRecords = new List<ScanRecord>();
            foreach (XmlNode node in networkNode.ChildNodes)
            {
                if (node.Name == "row")
                    ProcessNetworkRecord(node, assessment);
            }
        }

        /// <summary>
        /// Turns one network row into a ScanRecord: host fields, the sys* device values, ports, an
        /// optional embedded Windows computer or printer, and lookup tables keyed by port, MAC, IP
        /// or interface index. It then classifies the device as a switch or router from those
        /// tables. Any exception drops the whole record, because the add comes last.
        /// </summary>
        public static void ProcessNetworkRecord(XmlNode baseNode, NetworkAssessmentModel assessment)
        {
            try
            {
                if (baseNode == null)
                    return;
                ScanRecord record = new ScanRecord();
                // Ports starts empty for every record, so rows without port elements still have a
                // usable list.
                record.Ports = new List<Port>();
                foreach (XmlNode node in baseNode.ChildNodes)
                {
                    if (node.Name == "hostname")
                    {
                        record.Hostname = node.InnerText;
                    }
                    else if (node.Name == "ip")
                    {
                        record.Ip = node.InnerText;
                    }
                    else if (node.Name == "ms")
                    {
                        record.Ms = node.InnerText;
                    }
                    else if(node.Name ==  "macAddress")
                    {
                        record.macAddress = node.InnerText.ToUpper();
                    }
                    else if (node.Name == "port80up")
                    {
                        record.Port80up = node.InnerText;
                    }
                    else if (node.Name == "port8080up")
                    {
                        record.Port8080up = node.InnerText;
                    }
                    else if (node.Name == "port443up")
                    {
                        record.Port443up = node.InnerText;
                    }
                    else if (node.Name == "webservertype")
                    {
                        record.WebServerType = node.InnerText;
                    }
                    else if (node.Name == "non-ad")
                    {
                        record.NonAd = node.InnerText;
                    }
                    else if (node.Name == "sysObjectID")
                    {
                        // The same NUL removal is applied to all seven sys* values, which the
                        // classification below compares against empty strings.
                        record.SysObjectId = node.InnerText.Replace("\0", "");
                    }
                    else if (node.Name == "sysDescr")
                    {
                        record.SysDescr = node.InnerText.Replace("\0", "");
                    }
                    else if (node.Name == "sysLocation")
                    {
                        record.SysLocation = node.InnerText.Replace("\0", "");
                    }
                    else if (node.Name == "sysName")
                    {
                        record.SysName = node.InnerText.Replace("\0", "");
                    }
                    else if (node.Name == "sysServices")
                    {
                        record.SysServices = node.InnerText.Replace("\0", "");
                    }
                    else if (node.Name == "sysUpTime")
                    {
                        record.SysUpTime = node.InnerText.Replace("\0", "");
                    }
                    else if (node.Name == "sysContact")
                    {
                        record.SysContact = node.InnerText.Replace("\0", "");
                    }
                    else if (node.Name == "port")
                    {
                        // Each port element becomes one Port with number and status kept as text;
                        // no check for duplicates is made.
                        Port port = new Port();
                        foreach (XmlNode row in node.ChildNodes)
                        {
                            if (row.Name == "number")
                            {
                                port.Number = row.InnerText;
                            }
                            else if (row.Name == "status")
                            {
                                port.Status = row.InnerText;
                            }
                        }
                        record.Ports.Add(port);
                    }
                    else if (node.Name == "windowsComputer")
                    {
                        // These flags start false for each record, and ParseComputerNode sets them
                        // through ref when it sees logon events or failures.
                        bool haveLogonEvents = false;
                        bool haveLogonEventFailures = false;
                        Computer computer = ParseComputerNode(node, assessment,
                            ref haveLogonEvents,
                            ref haveLogonEventFailures);
                        // The flags are copied to the record only together with the computer, so
                        // they stay with the object they describe.
                        if (computer != null)
                        {
                            record.WindowsComputer = computer;
                            record.haveLogonEvents = haveLogonEvents;
                            record.haveLogonEventFailures = haveLogonEventFailures;
                        }
                    }
                    else if (node.Name == "printer")
                    {
                        // An embedded printer goes through the same ParsePrinterNode as domain
                        // printers, which marks a printer with a zero attributes value as local.
                        Printer printer = ParsePrinterNode(node);
                        if (printer != null)
                            record.Printer = printer;
                    }
                    else if (node.Name == "portToIndex")
                    {
                        string port = "";
                        string index = "";
                        foreach (XmlNode eventBlockNode in node.ChildNodes)
                        {
                            if (eventBlockNode.Name == "row")
                            {
                                foreach (XmlNode eventNode in eventBlockNode.ChildNodes)
                                {
                                    if (eventNode.Name == "port")
                                        port = eventNode.InnerText.Trim();
                                    if (eventNode.Name == "index")
                                        index = eventNode.InnerText.Trim();
                                }
                                // HaveRouters is set for every row of any of these tables, even
                                // when AddToDictionary ignores the row because its key is empty or
                                // repeated.
                                assessment.HaveRouters = true;
                                AddToDictionary(record.MibPortToIndex, port, index);
                            }
                        }
                    }
                    else if (node.Name == "macToPort")
                    {
                        string mac = "";
                        string port = "";
                        foreach (XmlNode eventBlockNode in node.ChildNodes)
                        {
                            if (eventBlockNode.Name == "row")
                            {
                                foreach (XmlNode eventNode in eventBlockNode.ChildNodes)
                                {
                                    if (eventNode.Name == "mac")
                                        mac = eventNode.InnerText.Trim();
                                    if (eventNode.Name == "port")
                                        port = eventNode.InnerText.Trim();
                                }
                                assessment.HaveRouters = true;
                                AddToDictionary(record.MibMacToPort, mac, port);
                            }
                        }
                    }
                    else if (node.Name == "indexToName")
                    {
                        string index = "";
                        string name = "";
                        foreach (XmlNode eventBlockNode in node.ChildNodes)
                        {
                            if (eventBlockNode.Name == "row")
                            {
                                foreach (XmlNode eventNode in eventBlockNode.ChildNodes)
                                {
                                    if (eventNode.Name == "index")
                                        index = eventNode.InnerText.Trim();
                                    if (eventNode.Name == "name")
                                        name = eventNode.InnerText.Trim();
                                }
                                assessment.HaveRouters = true;
                                AddToDictionary(record.MibIndexToName, index, name);
                            }
                        }
                    }
                    else if (node.Name == "ipToMac")
                    {
                        string ip = "";
                        string mac = "";
                        foreach (XmlNode eventBlockNode in node.ChildNodes)
                        {
                            if (eventBlockNode.Name == "row")
                            {
                                foreach (XmlNode eventNode in eventBlockNode.ChildNodes)
                                {
                                    if (eventNode.Name == "ip")
                                        ip = eventNode.InnerText.Trim();
                                    if (eventNode.Name == "mac")
                                        mac = eventNode.InnerText.Trim();
                                }
                                assessment.HaveRouters = true;
                                AddToDictionary(record.MibIpToMac, ip, mac);
                            }
                        }
                    }
                    else if (node.Name == "indexToPortMac")
                    {
                        string index = "";
                        string portMac = "";
                        foreach (XmlNode eventBlockNode in node.ChildNodes)
                        {
                            if (eventBlockNode.Name == "row")
                            {
                                foreach (XmlNode eventNode in eventBlockNode.ChildNodes)
                                {
                                    if (eventNode.Name == "index")
                                        index = eventNode.InnerText.Trim();
                                    if (eventNode.Name == "portMac")
                                        portMac = eventNode.InnerText.Trim();
                                }
                                assessment.HaveRouters = true;
                                AddToDictionary(record.MibIndexToPortMac, index, portMac);
                            }
                        }
                    }
                    else if (node.Name == "indexToType")
                    {
                        string index = "";
                        string type = "";
                        foreach (XmlNode eventBlockNode in node.ChildNodes)
                        {
                            if (eventBlockNode.Name == "row")
                            {
                                foreach (XmlNode eventNode in eventBlockNode.ChildNodes)
                                {
                                    if (eventNode.Name == "index")
                                        index = eventNode.InnerText.Trim();
                                    if (eventNode.Name == "type")
                                        type = eventNode.InnerText.Trim();
                                }
                                assessment.HaveRouters = true;
                                AddToDictionary(record.MibIndexToType, index, type);
                            }
                        }
                    }
                    else if (node.Name == "lagToPort")
                    {
                        string index = "";
                        string port = "";
                        foreach (XmlNode eventBlockNode in node.ChildNodes)
                        {
                            if (eventBlockNode.Name == "row")
                            {
                                foreach (XmlNode eventNode in eventBlockNode.ChildNodes)
                                {
                                    if (eventNode.Name == "index")
                                        index = eventNode.InnerText.Trim();
                                    if (eventNode.Name == "port")
                                        port = eventNode.InnerText.Trim();
                                }
                                // The port text is a space-separated list of hex octets forming a
                                // bit mask. GetLagPortList converts the set bits to port numbers,
                                // and an index with no member ports is not stored. LagToPort.Add
                                // throws on a repeated index, which the record-level catch turns
                                // into dropping the whole record.
                                List<string> members = GetLagPortList(port);
                                if (members.Count > 0)
                                    record.LagToPort.Add(index, members);
                            }
                        }
                    }
                }

                // Classification needs at least one of the five lookup tables named here and at
                // least one non-empty sys* value. indexToType and lagToPort do not count toward
                // this test.
                if (record.MibIndexToName.Count > 0 || record.MibIndexToPortMac.Count > 0 ||
                    record.MibIpToMac.Count > 0 || record.MibMacToPort.Count > 0 || record.MibPortToIndex.Count > 0)
                {
                    if (record.SysContact != "" || record.SysDescr != "" || record.SysLocation != "" ||
                        record.SysName != "" || record.SysObjectId != "" || record.SysServices != "" || record.SysUpTime != "")
                    {
                        // Example: a row with macToPort entries, sysDescr 'Managed switch OS', no
                        // windowsComputer and no printer becomes a switch. The same row with only
                        // ipToMac entries becomes a router. A description containing 'windows' or
                        // 'print server' in any case blocks both.
                        if (!record.SysDescr.ToLower().Contains("windows") && !record.SysDescr.ToLower().Contains("print server") && record.WindowsComputer == null && record.Printer == null)
                        {
                            if (record.MibMacToPort.Count > 0)
                                record.isSwitch = true;
                            else
                                record.isRouter = true;
                        }
                    }
                }

                // Added only after classification. An exception anywhere above leaves no
                // ScanRecord for this row.
                assessment.ScanRecords.Add(record);
            }
            catch { }
        }

        /// <summary>
        /// Adds the pair unless the key is empty or already present. The first row for a key wins,
        /// and later rows with the same key are skipped without notice.
        /// </summary>
        public static void AddToDictionary(Dictionary<string,string> data, string key, string value)
        {
            if (key != "" && !data.ContainsKey(key))
                data.Add(key, value);
        }

        /// <summary>
        /// Enumerating the node itself walks its ChildNodes; only row children become SqlServer
        /// entries, and the list is replaced on each call.
        /// </summary>
        public static void ProcessSqlServers(XmlNode sqlserversNode, NetworkAssessmentModel assessment)
        {
            assessment.SqlServers = new List<SqlServer>();
            foreach (XmlNode node in sqlserversNode)
            {
                if (node.Name == "row")
                {
                    ProcessSqlServer(node, assessment); 
                }
            }
        }

        /// <summary>
        /// Builds one SqlServer in which every field, including counts and the clustered flag,
        /// stays cleaned text. The server is added only when the loop completes without an
        /// exception.
        /// </summary>
        public static void ProcessSqlServer(XmlNode baseNode, NetworkAssessmentModel assessment)
        {
            try
            {
                if (baseNode == null)
                    return;

                SqlServer server = new SqlServer();
                foreach (XmlNode node in baseNode.ChildNodes)
                {
                    if (node.Name == "server")
                    {
                        server.Server = OfficeApiUtil.CleanUpString(node.InnerText);
                    }
                    else if (node.Name == "instance")
                    {
                        server.Instance = OfficeApiUtil.CleanUpString(node.InnerText);
                    }
                    else if (node.Name == "version")
                    {
                        server.Version = OfficeApiUtil.CleanUpString(node.InnerText);
                    }
                    else if (node.Name == "isclustered")
                    {
                        server.IsClustered = OfficeApiUtil.CleanUpString(node.InnerText);
                    }
                    else if (node.Name == "databaseCount")
                    {
                        server.DatabaseCount = OfficeApiUtil.CleanUpString(node.InnerText);
                    }
                    else if (node.Name == "enabledJobsCount")
                    {
                        server.EnabledJobsCount = OfficeApiUtil.CleanUpString(node.InnerText);
                    }
                }

                assessment.SqlServers.Add(server);

            }
            catch { }
        }

        /// <summary>
        /// Replaces the Domains list and parses each domain child; other child names are ignored.
        /// </summary>
        public static void ProcessDomains(XmlNode domainsNode, NetworkAssessmentModel assessment)
        {
            assessment.Domains = new List<Domain>();
            foreach(XmlNode node in domainsNode.ChildNodes)
            {
                if(node.Name=="domain")
                    ProcessDomain(node, assessment);
            }
        }


        /// <summary>
        /// Builds one Domain from its child sections, delegating each to a dedicated method.
        /// MaxPwdAge starts at TimeSpan.MinValue, which stays in place when maxpwdage is missing or
        /// fails to parse. The Domain is added only after all children are read, so an exception
        /// escaping a sub-parser drops the entire domain.
        /// </summary>
        public static void ProcessDomain(XmlNode baseNode, NetworkAssessmentModel assessment)
        {
            try
            {
                if (baseNode == null)
               return;

            Domain d = new Domain();
            d.MaxPwdAge = System.TimeSpan.MinValue;
            foreach(XmlNode node in baseNode.ChildNodes)
            {
                if(node.Name=="name")
                {
                    d.Name = node.InnerText;
                }
                else if (node.Name == "maxpwdage")
                {
                    try
                    {
                        // TimeSpan.Parse reads values such as '42.00:00:00', which gives 42 days;
                        // text it rejects leaves MinValue in place because the catch is empty.
                        d.MaxPwdAge = System.TimeSpan.Parse(node.InnerText);
                    }
                    catch
                    {
                    }
                }
                else if(node.Name == "computers")
                {
                    // ParseComputerNode sets the domain's logon flags by ref and registers each
                    // computer's DNS names in the shared map.
                    ProcessComputers(node,d, assessment);
                }
                else if(node.Name=="users")
                {
                    ProcessUsers(node, d, assessment);
                }
                else if (node.Name == "groups")
                {
                    ProcessGroups(node, d);
                }
                else if (node.Name == "fsmo_roles")
                {
                    // ProcessFsmoRoles and ProcessPasswordSettings have no catch of their own, so
                    // an exception there reaches this method's catch and drops the domain.
                    ProcessFsmoRoles(node, d);
                }
                else if (node.Name == "serviceaccounts")
                {
                    ProcessServiceAccounts(node, d);
                }
                else if(node.Name == "ous")
                {
                    ProcessOus(node, d);
                }
                else if (node.Name == "passwordsettings")
                {
                    ProcessPasswordSettings(node, d);
                }
                else if(node.Name=="dnsArecords")
                {
                    // Passing the field by ref lets ProcessDnsRecords put its new list straight
                    // into the Domain's field.
                    ProcessDnsRecords(node, ref d.DnsRecords);
                }
                else if (node.Name == "dnsCrecords")
                {
                    ProcessDnsRecords(node, ref d.DnsCRecords);
                }
                else if (node.Name == "dnsNSrecords")
                {
                    ProcessDnsRecords(node, ref d.DnsNSRecords);
                }
                else if (node.Name == "dcs")
                {
                    ProcessDcRecords(node, d);
                }
                else if (node.Name == "printers")
                {
                    ProcessPrinters(node, d);
                }
                else if (node.Name == "exchangeservers")
                {
                    ProcessExchangeServers(node, d);
                }
                else if (node.Name == "timeservers")
                {
                    ProcessTimeServers(node, d);
                }
                else if (node.Name == "grouppolicies")
                {
                    ProcessGroupPolicies(node, d);
                }
            }

            // Reached only when every child section finished without an exception escaping.
            assessment.Domains.Add(d);
            }
            catch { }
        }

        /// <summary>
        /// Post-processes one domain. It attaches each GroupPolicy to every Ou whose GpLink names
        /// its guid, sorts computers and users by name, adds DNS A-record host names to each
        /// computer's DnsEntries, and derives shortName. Everything sits in one try, so an
        /// exception skips the remaining steps for that domain without any report.
        /// </summary>
        public static void DoCommonDomainTasks(Domain d)
        {
            try
            {
                //Add group policies to any OU we find the same guid in it's group policy link
                if (d.GroupPolicies.Count > 0)
                {
                    foreach (Ou o in d.Ous)
                    {
                        // An Ou with an empty GpLink is skipped before the inner loop. The outer
                        // Count test avoids walking the Ous when the domain has no policies.
                        if (o.GpLink == "") continue;
                        foreach (GroupPolicy gp in d.GroupPolicies)
                        {
                            string guidlink = "[LDAP://cn=" + gp.Guid;
                            if (o.GpLink.ToLower().IndexOf(guidlink.ToLower()) > -1)
                            {
                                o.GroupPolicies.Add(gp);
                                gp.foundOu = true;
                            }
                        }
                    }
                }
                // Both sorts use culture-sensitive string CompareTo. A null Name or UserName makes
                // Sort throw, which skips the DNS merge and shortName for this domain.
                d.Computers.Sort(delegate(Computer a, Computer b) { return a.Name.CompareTo(b.Name); });
                d.Users.Sort(delegate(User a, User b) { return a.UserName.CompareTo(b.UserName); });

                foreach (Computer c in d.Computers)
                {

                    // Computers without addresses are skipped, so their DnsEntries keep their
                    // original text and separators.
                    if (string.IsNullOrEmpty(c.IpAddresses))
                        continue;

                    string[] ipAddressList = c.IpAddresses.Split(',');
                    // Spaces are turned into commas before splitting, so both 'a b' and 'a, b'
                    // separate names; the empty pieces this creates are skipped below.
                    string[] dnsList = c.DnsEntries.Replace(' ', ',').Split(',');

                    List<string> dnsEntryList = new List<string>();
                    foreach (string dns in dnsList)
                    {
                        if (string.IsNullOrEmpty(dns))
                            continue;

                        // Names are lower-cased and de-duplicated, so 'PC1.corp' and 'pc1.corp'
                        // collapse to one entry.
                        if (!dnsEntryList.Contains(dns.ToLower()))
                            dnsEntryList.Add(dns.ToLower());
                    }

                    foreach (string ip in ipAddressList)
                    {
                        foreach (DnsRecord r in d.DnsRecords)
                        {
                            // Each domain A record whose Ip text equals one of the computer's
                            // address pieces contributes its host name. The comparison is exact,
                            // so the address text must match character for character.
                            if (ip == r.Ip)
                            {
                                if (string.IsNullOrEmpty(r.Hostname))
                                    continue;

                                if (!dnsEntryList.Contains(r.Hostname.ToLower()))
                                    dnsEntryList.Add(r.Hostname.ToLower());
                            }
                        }
                    }

                    // Example: DnsEntries 'PC1.corp' plus an A record for the same address named
                    // 'files.corp' gives 'pc1.corp, files.corp'. Running this again on that result
                    // yields the same text, because the ', ' separator splits cleanly.
                    c.DnsEntries = string.Join(", ", dnsEntryList.ToArray());
                }

                // When Utility.GetStringBefore returns an empty string for the domain name,
                // shortName falls back to the full name.
                d.shortName = Utility.GetStringBefore(d.Name, ".");
                if (d.shortName == "")
                    d.shortName = d.Name;
            }
            catch { }
        }

        /// <summary>
        /// Replaces ExchangeServers and parses each exchangeserver child into a name and version
        /// pair.
        /// </summary>
        public static void ProcessExchangeServers(XmlNode domainNode, Domain d)
        {
            d.ExchangeServers = new List<ExchangeServer>();
            foreach (XmlNode node in domainNode.ChildNodes)
            {
                if (node.Name == "exchangeserver")
                    ProcessExchangeServer(node, d);
            }
        }

        /// <summary>
        /// Keeps name and version as raw text; the server is added only if reading its children
        /// does not throw.
        /// </summary>
        public static void ProcessExchangeServer(XmlNode baseNode, Domain d)
        {
            try
            {
                if (baseNode == null)
                    return;

                ExchangeServer server = new ExchangeServer();
                foreach (XmlNode node in baseNode.ChildNodes)
                {
                    if (node.Name == "name")
                    {
                        server.Name = node.InnerText;
                    }
                    else if (node.Name == "version")
                    {
                        server.Version = node.InnerText;
                    }
                }

                d.ExchangeServers.Add(server);
            }
            catch { }
        }

        /// <summary>
        /// Replaces TimeServers and parses each timeserver child.
        /// </summary>
        public static void ProcessTimeServers(XmlNode domainNode, Domain d)
        {
            d.TimeServers = new List<TimeServer>();
            foreach (XmlNode node in domainNode.ChildNodes)
            {
                if (node.Name == "timeserver")
                    ProcessTimeServer(node, d);
            }
        }

        /// <summary>
        /// Keeps name and ipaddress as raw text; a server with neither child is still added.
        /// </summary>
        public static void ProcessTimeServer(XmlNode baseNode, Domain d)
        {
            try
            {
                if (baseNode == null)
                    return;

                TimeServer server = new TimeServer();
                foreach (XmlNode node in baseNode.ChildNodes)
                {
                    if (node.Name == "name")
                    {
                        server.Name = node.InnerText;
                    }
                    else if (node.Name == "ipaddress")
                    {
                        server.Ipaddress = node.InnerText;
                    }
                }

                d.TimeServers.Add(server);
            }
            catch { }
        }


        /// <summary>
        /// Domain printers use the same ParsePrinterNode as per-computer printers. Here Server
        /// keeps whatever the XML gave, while computer printers take the computer's name.
        /// </summary>
        public static void ProcessPrinters(XmlNode domainNode, Domain d)
        {
            d.Printers = new  List<Printer>();
            foreach (XmlNode node in domainNode.ChildNodes)
            {
                if (node.Name == "printer")
                {
                    Printer printer = ParsePrinterNode(node);
                    if (printer != null)
                        d.Printers.Add(printer);
                }
            }
        }

        /// <summary>
        /// Replaces Controllers and parses each dc child.
        /// </summary>
        public static void ProcessDcRecords(XmlNode domainNode, Domain d)
        {
            d.Controllers = new List<Computer>();
            foreach (XmlNode node in domainNode.ChildNodes)
            {
                if (node.Name == "dc")
                    ProcessDcRecord(node, d);
            }
        }
        /// <summary>
        /// Reduces the controller name to its first dot-separated label and adds it only when no
        /// existing controller has that exact, case-sensitive name. Example: 'DC1.corp' and
        /// 'DC1.other' both become 'DC1', and only the first one's status is kept. 'dc1' would
        /// still be added as a separate entry.
        /// </summary>
        public static void ProcessDcRecord(XmlNode baseNode, Domain d)
        {
            try
            {
                if (baseNode == null)
                    return;

                string name = "";
                string status = "";
                foreach (XmlNode node in baseNode.ChildNodes)
                {
                    if (node.Name == "name")
                    {
                        name = node.InnerText;
                    }
                    else if (node.Name == "status")
                    {
                        status = node.InnerText;
                    }
                }
                // Split on '.' always returns at least one element, so parts[0] exists even for a
                // name with no dot or an empty name.
                string[] parts = name.Split(new char[] { '.' });
                name = parts[0];
                bool found = false;
                foreach (Computer c in d.Controllers)
                {
                    if (name == c.Name)
                    {
                        found = true;
                        break;
                    }
                }
                if (!found)
                {
                    Computer comp = new Computer();
                    comp.Name = name;
                    comp.Status = status;
                    d.Controllers.Add(comp);
                }
            }
            catch {  }
        }

        /// <summary>
        /// Allocates a new list into the caller's variable, then adds one DnsRecord per row child.
        /// A repeated section of the same kind therefore replaces the list rather than extending
        /// it.
        /// </summary>
        public static void ProcessDnsRecords(XmlNode domainNode, ref List<DnsRecord> list)
        {
            list = new List<DnsRecord>();
            foreach (XmlNode node in domainNode.ChildNodes)
            {
                if (node.Name == "row")
                  ProcessDnsRecord(node, ref list);
            }
        }

        /// <summary>
        /// Keeps hostname, ip and cname as text. A row missing some fields is still added, with
        /// only the fields it had.
        /// </summary>
        public static void ProcessDnsRecord(XmlNode baseNode, ref List<DnsRecord> list)
        {
            try
            {
                if (baseNode == null)
                    return;

                DnsRecord record = new DnsRecord();
                foreach (XmlNode node in baseNode.ChildNodes)
                {
                    if (node.Name == "hostname")
                    {
                        record.Hostname = node.InnerText;
                    }
                    else if (node.Name == "ip")
                    {
                        record.Ip = node.InnerText;
                    }
                    else if (node.Name == "cname")
                    {
                        record.Cname = node.InnerText;
                    }

                }
                list.Add(record);
            }
            catch {}
        }

        /// <summary>
        /// Replaces Ous and parses every child node as an Ou, whatever its name.
        /// </summary>
        public static void ProcessOus(XmlNode domainNode, Domain d)
        {
            d.Ous = new List<Ou>();
            foreach (XmlNode node in domainNode.ChildNodes)
                ProcessOu(node, d);
        }

        /// <summary>
        /// Builds one Ou together with any group policies listed inside it. The count fields use
        /// Convert.ToInt32, so text such as '' or '12a' throws FormatException and the catch drops
        /// the entire Ou. A distinguishedname on any Ou marks the whole domain with haveOuMapping.
        /// </summary>
        public static void ProcessOu(XmlNode baseNode, Domain d)
        {
            try
            {
                if (baseNode == null)
                return;
            Ou o = new Ou();
            o.GroupPolicies = new List<GroupPolicy>();
            foreach(XmlNode node in baseNode.ChildNodes)
            {
                if(node.Name=="name")
                {
                    o.Name = node.InnerText;
                }
                else if (node.Name == "distinguishedname")
                {
                    o.distinguishedname = node.InnerText;
                    d.haveOuMapping = true;
                }
                else if (node.Name == "isou")
                {
                    // The flag is set only for 'true' in any case. Any other text leaves the
                    // default value the Ou already had.
                    if (node.InnerText.ToLower() == "true")
                        o.isou = true;
                }
                else if (node.Name == "showinadvancedviewonly")
                {
                    if (node.InnerText.ToLower() == "true")
                        o.showinadvancedviewonly = true;
                }
                else if(node.Name=="numComputer")
                {
                    o.NumComputers = Convert.ToInt32(node.InnerText);
                }
                else if(node.Name=="numGroup")
                {
                    o.NumGroups = Convert.ToInt32(node.InnerText);
                }
                else if(node.Name=="numUser")
                {
                    o.NumUsers = Convert.ToInt32(node.InnerText);
                }
                else if (node.Name == "numContact")
                {
                    o.NumContacts = Convert.ToInt32(node.InnerText);
                }
                else if (node.Name == "gplink")
                {
                    //Linked to GPO, GPOs are handled later
                    o.GpLink = node.InnerText;
                }
                else if (node.Name == "grouppolicies")
                {
                    foreach (XmlNode groupNode in node.ChildNodes)
                    {
                        if (groupNode.Name == "grouppolicy")
                        {
                            // Policies listed inside an Ou carry no guid child.
                            // DoCommonDomainTasks appends matching domain-level policies to this
                            // same GroupPolicies list, so the list can hold both kinds.
                            GroupPolicy gp = new GroupPolicy();
                            foreach (XmlNode child in groupNode.ChildNodes)
                            {
                                if (child.Name == "displayname")
                                {
                                    gp.DisplayName = child.InnerText;
                                }
                                else if (child.Name == "adspath")
                                {
                                    gp.Adspath = child.InnerText;
                                }
                                else if (child.Name == "whencreated")
                                {
                                    gp.WhenCreated = child.InnerText;
                                }
                                else if (child.Name == "gpcfilesyspath")
                                {
                                    gp.GpcFilesysPath = child.InnerText;
                                }
                                else if (child.Name == "enabled")
                                {
                                    gp.Enabled = child.InnerText;
                                }
                            }
                            o.GroupPolicies.Add(gp);
                        }
                     }
                }
            }

            d.Ous.Add(o);
            }
            catch { }
        }

        /// <summary>
        /// Replaces ServiceAccounts and parses each ServiceAccount child.
        /// </summary>
        public static void ProcessServiceAccounts(XmlNode domainNode, Domain d)
        {
            d.ServiceAccounts = new List<User>();
            foreach (XmlNode node in domainNode.ChildNodes)
            {
                if (node.Name == "ServiceAccount")
                    ProcessServiceAccount(node, d);
            }
        }

        /// <summary>
        /// Parses a service account into a User with the same fields as ProcessUser. Unlike
        /// ProcessUser, it sets no defaults for GroupList, PwdExpires or PrimaryGroupId, and it
        /// does not raise the assessment's HavePwdLastSet or haveUserMemberOf flags. PwdLastSet is
        /// stored without CleanUpString, as in ProcessUser.
        /// </summary>
        public static void ProcessServiceAccount(XmlNode baseNode, Domain d)
        {
            try
            {
                if (baseNode == null)
               return;

                User u = new User();
                foreach (XmlNode node in baseNode.ChildNodes)
                {
                    if (node.Name == "User_Name")
                    {
                        u.UserName = OfficeApiUtil.CleanUpString(node.InnerText);
                    }
                    else if (node.Name == "DistinguishedName")
                    {
                        u.distinguishedname = OfficeApiUtil.CleanUpString(node.InnerText);
                    }
                    else if (node.Name == "Display_Name")
                    {
                        u.DisplayName = OfficeApiUtil.CleanUpString(node.InnerText);
                    }
                    else if (node.Name == "Enabled")
                    {
                        u.Enabled = OfficeApiUtil.CleanUpString(node.InnerText);
                    }
                    else if (node.Name == "LastLogon")
                    {
                        u.LastLogin = OfficeApiUtil.CleanUpString(node.InnerText);
                    }
                    else if (node.Name == "LastLogonTimestamp")
                    {
                        u.LastLoginTimestamp = OfficeApiUtil.CleanUpString(node.InnerText);
                    }
                    else if (node.Name == "PwdLastSet")
                    {
                        u.PwdLastSet = node.InnerText;
                    }
                    else if (node.Name == "PwdExpires")
                    {
                        u.PwdExpires = OfficeApiUtil.CleanUpString(node.InnerText);
                    }
                    else if (node.Name == "memberof")
                    {
                        BuildUserGroupList(u, OfficeApiUtil.CleanUpString(node.InnerText));
                    }
                    else if (node.Name == "primarygroupid")
                    {
                        u.PrimaryGroupId = OfficeApiUtil.CleanUpString(node.InnerText);
                    }
                }
                // Sets LastLogin to the later of the two logon values, or to '<never>'. PwdLastSet
                // becomes '<never>' when it is missing, does not parse, or falls before 2000.
                FixUserLastTimestamps(u);
                d.ServiceAccounts.Add(u);
            }
            catch {}
        }

        /// <summary>
        /// Replaces FsmoRoles and maps each role element to a readable role name and a scope,
        /// keeping the holder's text in DomainController. A FsmoRole is created and added for every
        /// child, so an element with any other name adds one whose fields keep FsmoRole's defaults.
        /// </summary>
        public static void ProcessFsmoRoles(XmlNode domainNode, Domain d)
        {
            d.FsmoRoles = new List<FsmoRole>();
            foreach (XmlNode node in domainNode.ChildNodes)
            {
                FsmoRole role = new FsmoRole();
                if (node.Name == "SchemaRole")
                {
                    role.Role = "Schema Master";
                    role.DomainController = node.InnerText;
                    // Schema and naming roles are tagged ForestWide; the infrastructure, RID and
                    // PDC roles below are tagged DomainSpecific.
                    role.BestPractice = FsmoBestPractice.ForestWide;
                }
                else if (node.Name == "NamingRole")
                {
                    role.Role = "Domain Naming Master";
                    role.DomainController = node.InnerText;
                    role.BestPractice = FsmoBestPractice.ForestWide;
                }
                else if (node.Name == "InfrastructureRole")
                {
                    role.Role = "Infrastructure Master";
                    role.DomainController = node.InnerText;
                    role.BestPractice = FsmoBestPractice.DomainSpecific;
                }
                else if (node.Name == "RidRole")
                {
                    role.Role = "Relative ID (RID) Master";
                    role.DomainController = node.InnerText;
                    role.BestPractice = FsmoBestPractice.DomainSpecific;
                }
                else if (node.Name == "PdcRole")
                {
                    role.Role = "PDC Emulator";
                    role.DomainController = node.InnerText;
                    role.BestPractice = FsmoBestPractice.DomainSpecific;
                }

                d.FsmoRoles.Add(role);
            }
        }

        /// <summary>
        /// Replaces Groups and parses each group child.
        /// </summary>
        public static void ProcessGroups(XmlNode domainNode, Domain d)
        {
            d.Groups = new List<Group>();
            foreach (XmlNode node in domainNode.ChildNodes)
            {
                if (node.Name == "group")
                    ProcessGroup(node, d);
            }
        }

        /// <summary>
        /// Builds one Group. ObjectSid starts empty so that SetGroupsForUser can skip groups
        /// without one. Members is a comma-separated list of display names, and each becomes a
        /// placeholder User with only DisplayName set; SetGroupsForUser later compares these to
        /// real users by display name.
        /// </summary>
        public static void ProcessGroup(XmlNode baseNode, Domain d)
        {
            try
            {
                if (baseNode == null)
                return;

            Group g = new Group();
            g.ObjectSid = "";
            foreach(XmlNode node in baseNode.ChildNodes)
            {
                if(node.Name=="Group_Name")
                {
                    g.Name = node.InnerText;
                }
                else if(node.Name=="distinguishedname")
                {
                    g.distinguishedname = node.InnerText;
                }
                else if(node.Name=="OU")
                {
                    g.Ou = node.InnerText;
                }
                else if (node.Name == "Type")
                {
                    g.Type = node.InnerText;
                }
                else if (node.Name == "objectsid")
                {
                    g.ObjectSid = node.InnerText;
                }
                else if (node.Name == "Members")
                {
                    g.Members = new List<User>();
                    string userlist = node.InnerText;
                    // Example: 'User A,User B,' gives two members, and the empty piece after the
                    // trailing comma is skipped. A display name that itself contains a comma is
                    // split into two members.
                    string[] members = userlist.Split(new char[] { ',' });

                    foreach (string name in members)
                    {
                        if (string.IsNullOrEmpty(name))
                            continue;

                        User u = new User();
                        u.DisplayName = name;
                        g.Members.Add(u);
                    }
                }
            }
            d.Groups.Add(g);
            }
            catch {}
        }

        /// <summary>
        /// Replaces Users and parses each user child.
        /// </summary>
        public static void ProcessUsers(XmlNode domainNode, Domain d, NetworkAssessmentModel assessment)
        {
            d.Users = new List<User>();
            foreach (XmlNode node in domainNode.ChildNodes)
            {
                if (node.Name == "user")
                    ProcessUser(node, d, assessment);
            }
        }

        /// <summary>
        /// Builds a User with starting values: an empty GroupList, PwdExpires 'TRUE' when that
        /// element is absent, and empty PwdLastSet and PrimaryGroupId. Seeing PwdLastSet or
        /// memberof on any user raises the matching assessment-wide flag. Timestamps are normalized
        /// before the user is added.
        /// </summary>
        public static void ProcessUser(XmlNode baseNode, Domain d, NetworkAssessmentModel assessment)
        {
            try
            {
                if (baseNode == null)
                    return;

                User u = new User();
                u.GroupList = new List<string>();
                u.PwdLastSet = "";
                u.PwdExpires = "TRUE";
                u.PrimaryGroupId = "";
                foreach (XmlNode node in baseNode.ChildNodes)
                {
                    if (node.Name == "User_Name")
                    {
                        u.UserName = OfficeApiUtil.CleanUpString(node.InnerText);
                    }
                    else if (node.Name == "DistinguishedName")
                    {
                        u.distinguishedname = OfficeApiUtil.CleanUpString(node.InnerText);
                    }
                    else if (node.Name == "Display_Name")
                    {
                        u.DisplayName = OfficeApiUtil.CleanUpString(node.InnerText);
                    }
                    else if (node.Name == "Enabled")
                    {
                        u.Enabled = OfficeApiUtil.CleanUpString(node.InnerText);
                    }
                    else if (node.Name == "LastLogon")
                    {
                        u.LastLogin = OfficeApiUtil.CleanUpString(node.InnerText);
                    }
                    else if (node.Name == "LastLogonTimestamp")
                    {
                        u.LastLoginTimestamp = OfficeApiUtil.CleanUpString(node.InnerText);
                    }
                    else if (node.Name == "PwdLastSet")
                    {
                        // Stored without CleanUpString; FixUserLastTimestamps later replaces it
                        // with '<never>' unless it parses as a date in 2000 or later.
                        u.PwdLastSet = node.InnerText;
                        assessment.HavePwdLastSet = true;
                    }
                    else if (node.Name == "PwdExpires")
                    {
                        u.PwdExpires = OfficeApiUtil.CleanUpString(node.InnerText);
                    }
                    else if (node.Name == "memberof")
                    {
                        // memberof holds distinguished names; BuildUserGroupList reduces them to
                        // lower-cased group names in u.GroupList.
                        BuildUserGroupList(u, OfficeApiUtil.CleanUpString(node.InnerText));
                        assessment.haveUserMemberOf = true;
                    }
                    else if (node.Name == "primarygroupid")
                    {
                        u.PrimaryGroupId = OfficeApiUtil.CleanUpString(node.InnerText);
                    }
                }

                // Runs after all children so that both logon values are known before choosing
                // between them.
                FixUserLastTimestamps(u);
                d.Users.Add(u);
            }
            catch {}

        }

        /// <summary>
        /// Builds a Computer from a computer or windowsComputer element, for both domain computers
        /// and scan records. Each known child fills hardware, software, security, logon or
        /// virtualization details, and unknown names are ignored. DNS_Entries also register the
        /// computer in the static dnsToComputerMapping. After the loop it may overwrite Os from
        /// fields placed directly under the element, cleans some text, sorts services, merges logon
        /// times, picks the best OS text and marks printers that use TCP/IP ports. Logon findings
        /// are reported through the ref flags and on the assessment.
        /// </summary>
        public static Computer ParseComputerNode(XmlNode computerNode, NetworkAssessmentModel assessment, ref bool haveLogonEvents, ref bool haveLogonEventFailure)
        {
            Computer c = new Computer();
            c.Shares = new List<Share>();
            c.Disks = new List<Disk>();
            c.Applications = new List<Application>();
            foreach (XmlNode node in computerNode.ChildNodes)
            {
                if (node.Name == "processorName")
                {
                    c.ProcessorName = node.InnerText.Trim();
                }
                else if (node.Name == "distinguishedname")
                {
                    c.distinguishedname = node.InnerText;
                }
                else if (node.Name == "directxversion")
                {
                    // Known internal DirectX version strings become release labels; unrecognized
                    // strings are stored unchanged.
                    c.directXVersion = DirectXVersionLookup(node.InnerText);
                }
                else if (node.Name == "Computer_Name")
                {
                    c.Name = node.InnerText;
                }
                else if (node.Name == "wmiWorks")
                {
                    try
                    {
                        // Convert.ToBoolean accepts 'True' or 'False' in any case. Other text
                        // throws, and WmiWorks keeps its default value.
                        c.WmiWorks = Convert.ToBoolean(node.InnerText);
                    }
                    catch (Exception) { }
                }
                else if (node.Name == "remoteRegistryWorks")
                {
                    try
                    {
                        c.RemoteRegistryWorks = Convert.ToBoolean(node.InnerText);
                    }
                    catch (Exception)
                    {
                    }
                }
                else if (node.Name == "IP_Addresses")
                {
                    c.IpAddresses = node.InnerText;

                    // Example: 'A,B' becomes 'A, B'. DoCommonDomainTasks later splits this text on
                    // ',' to match DNS A records.
                    if (c.IpAddresses.Contains(","))
                    {
                        c.IpAddresses = c.IpAddresses.Replace(",", ", ");
                    }
                }
                else if (node.Name == "DNS_Entries")
                {
                    // The raw text is kept in DnsEntries. Each trimmed, lower-cased name is also
                    // mapped to this Computer, and the first computer to list a name keeps it.
                    // Example: 'PC1.corp, pc1' registers 'pc1.corp' and 'pc1'.
                    c.DnsEntries = node.InnerText;
                    try
                    {
                        string[] dnsList = c.DnsEntries.Split(new char[] { ',' });
                        foreach (string d in dnsList)
                        {
                            string t = d.Trim().ToLower();
                            if (t == "")
                                continue;

                            if (!dnsToComputerMapping.ContainsKey(t))
                                dnsToComputerMapping.Add(t, c);
                        }
                    }
                    catch { }
                }
                else if (node.Name == "Operating_Systems")
                {
                    c.OperatingSystems = OfficeApiUtil.CleanUpString(node.InnerText);
                }
                else if (node.Name == "CPU")
                {
                    c.Cpu = node.InnerText;
                }
                else if (node.Name == "RAM")
                {
                    c.Ram = node.InnerText;
                }
                else if (node.Name == "System_Eventlog")
                {
                    c.SystemEventLog = node.InnerText;
                }
                else if (node.Name == "Application_Eventlog")
                {
                    c.ApplicationEventLog = node.InnerText;
                }
                else if (node.Name == "Scheduled_Tasks")
                {
                    c.ScheduledTasks = node.InnerText;
                }
                else if (node.Name == "Disk_Capacity")
                {
                    c.DiskCapacity = node.InnerText;
                }
                else if (node.Name == "LastLogon")
                {
                    c.LastLogin = node.InnerText;
                }
                else if (node.Name == "LastLogonTimestamp")
                {
                    c.LastLoginTimestamp = node.InnerText;
                }
                else if (node.Name == "disks")
                {
                    // Every child of disks is treated as a disk, whatever its element name; the
                    // sizes stay as the text given.
                    foreach (XmlNode diskNode in node.ChildNodes)
                    {
                        Disk disk = new Disk();
                        foreach (XmlNode child in diskNode.ChildNodes)
                        {
                            if (child.Name == "drive")
                            {
                                disk.Drive = child.InnerText;
                            }
                            else if (child.Name == "totalGB")
                            {
                                disk.Total = child.InnerText;
                            }
                            else if (child.Name == "availGB")
                            {
                                disk.Avail = child.InnerText;
                            }
                            else if (child.Name == "volumeSerialNumber")
                            {
                                disk.VolumeSerialNumber = child.InnerText;
                            }
                            else if (child.Name == "volumeName")
                            {
                                disk.VolumeName = child.InnerText;
                            }
                        }
                        c.Disks.Add(disk);
                    }
                }
                else if (node.Name == "apps")
                {
                    // Every child of apps becomes an Application. The cleaned name is what
                    // MapAppProductsForComputers compares against its rules.
                    foreach (XmlNode appNode in node.ChildNodes)
                    {
                        Application app = new Application();
                        foreach (XmlNode child in appNode.ChildNodes)
                        {
                            if (child.Name == "name")
                            {
                                app.Name = OfficeApiUtil.CleanUpString(child.InnerText);
                            }
                            else if (child.Name == "version")
                            {
                                app.Version = OfficeApiUtil.CleanUpString(child.InnerText);
                            }
                            else if (child.Name == "systemcomponent")
                            {
                                app.SystemComponent = OfficeApiUtil.CleanUpString(child.InnerText);
                            }
                        }
                        c.Applications.Add(app);
                    }
                }
                else if (node.Name == "shares")
                {
                    foreach (XmlNode shareNode in node.ChildNodes)
                    {
                        //Share nodes
                        Share share = new Share();
                        foreach (XmlNode child in shareNode.ChildNodes)
                        {
                            if (child.Name == "type")
                            {
                                share.Type = child.InnerText;
                            }
                            else if (child.Name == "name")
                            {
                                share.Name = child.InnerText;
                            }
                            else if (child.Name == "path")
                            {
                                share.Path = child.InnerText;
                            }
                            else if (child.Name == "trustees")
                            {
                                // trustee nodes

                                foreach (XmlNode trusteeNode in child.ChildNodes)
                                {
                                    // Each child of trustees becomes one Trustee. The access mask
                                    // and ACE type stay as text and are not decoded here.
                                    Trustee trustee = new Trustee();
                                    foreach (XmlNode trusteeChild in trusteeNode.ChildNodes)
                                    {
                                        if (trusteeChild.Name == "name")
                                        {
                                            trustee.Name = trusteeChild.InnerText;
                                        }
                                        else if (trusteeChild.Name == "accessMask")
                                        {
                                            trustee.AccessMask = trusteeChild.InnerText;
                                        }
                                        else if (trusteeChild.Name == "aceType")
                                        {
                                            trustee.AceType = trusteeChild.InnerText;
                                        }
                                    }
                                    // HaveSharesDetails is raised for each trustee or
                                    // folder-security entry, so a share whose trustees element is
                                    // empty does not raise it.
                                    assessment.HaveSharesDetails = true;
                                    share.TrusteeList.Add(trustee);
                                } // end of trustee node loop
                            }
                            else if (child.Name == "folderSecurities")
                            {
                                foreach (XmlNode sidNode in child.ChildNodes)
                                {
                                    FolderSecurity folderSecurity = new FolderSecurity();
                                    foreach (XmlNode sidChild in sidNode.ChildNodes)
                                    {
                                        if (sidChild.Name == "error")
                                            folderSecurity.Error = sidChild.InnerText;
                                        else if (sidChild.Name == "identity")
                                            folderSecurity.Identity = sidChild.InnerText;
                                        else if (sidChild.Name == "rights")
                                            folderSecurity.Rights = sidChild.InnerText;
                                        else if (sidChild.Name == "type")
                                            folderSecurity.Type = sidChild.InnerText;
                                        else if (sidChild.Name == "details")
                                            folderSecurity.Details = sidChild.InnerText;
                                    }
                                    assessment.HaveSharesDetails = true;
                                    share.FolderSecurityList.Add(folderSecurity);
                                } //end of sid node loop
                            }
                        }
                        // A share is added even when it has no trustees or folder securities.
                        c.Shares.Add(share);
                    }
                }
                else if (node.Name == "ServiceTag")
                {
                    c.ServiceTag = OfficeApiUtil.CleanUpString(node.InnerText);
                }
                else if (node.Name == "CpuCount")
                {
                    c.CpuCount = node.InnerText;
                }
                else if (node.Name == "CpuCoreCount")
                {
                    c.CpuCoreCount = node.InnerText;
                }
                else if (node.Name == "WindowsKey")
                {
                    c.WindowsKey = node.InnerText;
                }
                else if (node.Name == "OsVersionFromRegistry")
                {
                    c.OsVersionFromRegistry = OfficeApiUtil.CleanUpString(node.InnerText);
                }
                else if (node.Name == "MakeModel")
                {
                    c.MakeModel = node.InnerText;
                }
                else if (node.Name == "MemoryBanks")
                {
                    // MemoryBanks, Cpus, SystemSlots and Nics each get a fresh list when their
                    // element appears, so a repeated element keeps only the last one's entries.
                    c.MemoryBanks = new List<MemoryBank>();
                    foreach(XmlNode memNode in node.ChildNodes)
                    {
                        MemoryBank m = new MemoryBank();
                        foreach(XmlNode child in memNode.ChildNodes)
                        {
                            if(child.Name=="name")
                            {
                                m.Name = child.InnerText;
                            }
                            else if (child.Name == "form")
                            {
                                m.Form = child.InnerText;
                            }
                            else if (child.Name == "detail")
                            {
                                m.Detail = child.InnerText;
                            }
                            else if (child.Name == "size")
                            {
                                m.Size = child.InnerText;
                            }
                            else if (child.Name == "speed")
                            {
                                m.Speed = child.InnerText;
                            }
                            else if (child.Name == "available")
                            {
                                m.Available = child.InnerText;
                            }
                        }
                        c.MemoryBanks.Add(m);
                    }
                }
                else if (node.Name == "CPUs")
                {
                    c.Cpus = new List<Cpu>();
                    foreach (XmlNode cpuNode in node.ChildNodes)
                    {
                        Cpu cpu = new Cpu();
                        foreach(XmlNode child in cpuNode.ChildNodes)
                        {
                            if (child.Name == "tag")
                            {
                                cpu.Tag = OfficeApiUtil.CleanUpString(child.InnerText);
                            }
                            else if (child.Name == "name")
                            {
                                cpu.Name = OfficeApiUtil.CleanUpString(child.InnerText);
                            }
                            else if (child.Name == "cores")
                            {
                                cpu.Cores = OfficeApiUtil.CleanUpString(child.InnerText);
                            }
                            else if (child.Name.ToLower() == "maxclockspeed")
                            {
                                // TryParse sets num to 0 when it fails, so the value is reset to
                                // -1, which marks a clock speed that could not be read.
                                string val = OfficeApiUtil.CleanUpString(child.InnerText);
                                long num = -1;
                                if(!long.TryParse(val, out num))
                                    num = -1;
                                cpu.MaxClockSpeed = num;
                            }
                            else if (child.Name.ToLower() == "architecture")
                            { 
                                // Only the codes '9' and '0' are mapped; any other architecture
                                // code gives an empty string.
                                string val = OfficeApiUtil.CleanUpString(child.InnerText);
                                if (val == "9")
                                    cpu.Architecture = "64-bit";
                                else if (val == "0")
                                    cpu.Architecture = "32-bit";
                                else
                                    cpu.Architecture = "";
                            }
                        }
                        c.Cpus.Add(cpu);
                    }
                }else if (node.Name == "SystemSlots")
                {
                    c.SystemSlots = new List<SystemSlot>();
                    foreach (XmlNode slotNode in node.ChildNodes)
                    {
                        SystemSlot slot = new SystemSlot();
                        foreach (XmlNode child in slotNode.ChildNodes)
                        {
                            if (child.Name == "name")
                            {
                                slot.Name = OfficeApiUtil.CleanUpString(child.InnerText);
                            } 
                            else if (child.Name == "slot")
                            {
                                slot.Slot = OfficeApiUtil.CleanUpString(child.InnerText);
                            }
                            else if (child.Name == "status")
                            {
                                slot.Status = OfficeApiUtil.CleanUpString(child.InnerText);
                            }
                            else if (child.Name == "usage")
                            {
                                slot.Usage = OfficeApiUtil.CleanUpString(child.InnerText);
                            }
                        }
                        c.SystemSlots.Add(slot);
                    }
                }
                else if (node.Name == "NICs")
                {
                    c.Nics = new List<Nic>();
                    foreach (XmlNode nicNode in node.ChildNodes)
                    {
                        Nic nic = new Nic();
                        foreach (XmlNode child in nicNode.ChildNodes)
                        {
                            if (child.Name == "Caption")
                            {
                                nic.Caption = child.InnerText;
                            }
                            else if (child.Name == "IpAddresses")
                            {
                                nic.IpAddresses = child.InnerText;
                            }
                            else if (child.Name == "MacAddress")
                            {
                                nic.MacAddress = child.InnerText;
                            }
                            else if (child.Name == "ServiceName")
                            {
                                nic.ServiceName = child.InnerText;
                            }
                            else if (child.Name == "Gateway")
                            {
                                nic.Gateway = child.InnerText;
                            }
                        }
                        c.Nics.Add(nic);
                    }
                }
                else if (node.Name == "OperatingSystem")
                {
                    // The nested OperatingSystem element fills a new Os object. FixOsInfoIfNeeded
                    // may overwrite these values after the loop from fields found directly under
                    // the computer element.
                    OperatingSystem os = new OperatingSystem();
                    foreach (XmlNode child in node.ChildNodes)
                    {
                        if (child.Name == "Caption")
                        {
                            os.Caption = OfficeApiUtil.CleanUpString(child.InnerText);
                        }
                        else if (child.Name == "DEP")
                        {
                            os.Dep = child.InnerText;
                        }
                        else if (child.Name == "Manufacturer")
                        {
                            os.Manufacturer = child.InnerText;
                        }
                        else if (child.Name == "OsVersion")
                        {
                            os.OsVersion = child.InnerText;
                        }
                        else if (child.Name == "SystemDir")
                        {
                            os.SystemDir = child.InnerText;
                        }
                        else if (child.Name == "WindowsDir")
                        {
                            os.WindowsDir = child.InnerText;
                        }
                        else if (child.Name == "VirtualMemory")
                        {
                            os.VirtualMemory = child.InnerText;
                        }
                        else if (child.Name == "InstallDate")
                        {
                            //Sometimes this node is empty - don't try and process the value
                            try
                            {
                                // InstallDate text is 14 digits, optionally followed by '.' and
                                // more. Only the part before the first '.' is parsed, with the
                                // exact pattern yyyyMMddHHmmss, and the result is stored as
                                // DateTime.ToString text in the current culture. Empty or
                                // malformed text leaves InstallDate unchanged.
                                string[] installParts = child.InnerText.Split(new char[] { '.' });
                                IFormatProvider formatProvider = CultureInfo.CurrentCulture;
                                string[] formatStrings = { "yyyyMMddHHmmss" };
                                if (installParts.Length > 0 && !string.IsNullOrEmpty(installParts[0]))
                                {
                                    DateTime installDate = DateTime.ParseExact(installParts[0], formatStrings, Thread.CurrentThread.CurrentCulture, DateTimeStyles.AllowWhiteSpaces);
                                    os.InstallDate = installDate.ToString() ?? "";
                                }
                            }
                            catch { }
                        }
                        else if (child.Name.ToLower() == "osarchitecture")
                        {
                            os.OsArchitecture = child.InnerText;
                        }
                        else if (child.Name.ToLower() == "paeenabled")
                        {
                            os.PaeEnabled = child.InnerText;
                        }
                        else if (child.Name == "depavailable")
                        {
                            os.DepAvailable = child.InnerText;
                        }
                    }
                    // Replaces any earlier Os object, so a second OperatingSystem element wins.
                    c.Os = os;
                }
                else if (node.Name == "antiVirusProducts")
                {
                    foreach (XmlNode child in node.ChildNodes)
                    {
                        // HaveSecurityCenterInfo is raised for each product child. Every
                        // SecurityCenter entry from these three sections is tagged with from 'sc'.
                        assessment.HaveSecurityCenterInfo = true;
                        SecurityCenter a = new SecurityCenter();
                        a.from = "sc";
                        foreach (XmlNode defender in child.ChildNodes)
                        {
                            if (defender.Name == "name")
                                a.Name = defender.InnerText;
                            else if (defender.Name == "type")
                                a.Type = defender.InnerText;
                            else if (defender.Name == "exePath")
                                a.ExePath = defender.InnerText;
                            else if (defender.Name == "enabled")
                                a.IsEnabled = defender.InnerText;
                            else if (defender.Name == "upToDate")
                                a.UpToDate = defender.InnerText;
                        }
                        c.AntiVirusProducts.Add(a);
                    }
                }
                else if (node.Name == "antiSpywareProducts")
                {
                    foreach (XmlNode child in node.ChildNodes)
                    {
                        assessment.HaveSecurityCenterInfo = true;
                        SecurityCenter a = new SecurityCenter();
                        a.from = "sc";
                        foreach (XmlNode defender in child.ChildNodes)
                        {
                            if (defender.Name == "name")
                                a.Name = defender.InnerText;
                            else if (defender.Name == "type")
                                a.Type = defender.InnerText;
                            else if (defender.Name == "exePath")
                                a.ExePath = defender.InnerText;
                            else if (defender.Name == "enabled")
                                a.IsEnabled = defender.InnerText;
                            else if (defender.Name == "upToDate")
                                a.UpToDate = defender.InnerText;
                        }
                        c.AntiSpywareProducts.Add(a);
                    }
                }
                else if (node.Name == "firewallProducts")
                {
                    foreach (XmlNode child in node.ChildNodes)
                    {
                        assessment.HaveSecurityCenterInfo = true;
                        SecurityCenter a = new SecurityCenter();
                        a.from = "sc";
                        foreach (XmlNode defender in child.ChildNodes)
                        {
                            if (defender.Name == "name")
                                a.Name = defender.InnerText;
                            else if (defender.Name == "type")
                                a.Type = defender.InnerText;
                            else if (defender.Name == "exePath")
                                a.ExePath = defender.InnerText;
                            else if (defender.Name == "enabled")
                                a.IsEnabled = defender.InnerText;
                            else if (defender.Name == "upToDate")
                                a.UpToDate = defender.InnerText;
                        }
                        c.FirewallProducts.Add(a);
                    }
                }
                else if (node.Name == "tcpIpPrinterPorts")
                {
                    foreach (XmlNode child in node.ChildNodes)
                    {
                        if (child.Name == "tcpIpPrinterPort")
                        {
                            // Only tcpIpPrinterPort children are read. The port names are used
                            // after the loop to decide which printers are network attached.
                            TcpIpPrinterPort port = ParseTcpIpPrinterPortNode(child);
                            if (port != null)
                            {
                                c.tcpIpPrinterPorts.Add(port);
                            }
                        }
                    }
                }
                else if (node.Name == "printers")
                {
                    foreach (XmlNode child in node.ChildNodes)
                    {
                        if (child.Name == "printer")
                        {
                            Printer printer = ParsePrinterNode(child);
                            if (printer != null)
                            {
                                if (c.Printers == null)
                                    c.Printers = new List<Printer>();

                                // Printers listed under a computer take that computer's name as
                                // Server when the name is known, replacing any server child.
                                // Computer_Name must come before printers for this to apply.
                                if (c.Name != "")
                                    printer.Server = c.Name;

                                c.Printers.Add(printer);
                            }
                        }
                    }
                }
                else if (node.Name == "windowsFirewall")
                {
                    foreach (XmlNode child in node.ChildNodes)
                    {
                        // Raised for every child of windowsFirewall, including children with
                        // unrecognized names.
                        assessment.HaveSecurityCenterInfo = true;
                        if (child.Name == "installed")
                        {
                            c.windowsFirewall.Installed = child.InnerText;
                        }
                        else if (child.Name == "domainSettingOn")
                        {
                            c.windowsFirewall.DomainSettingOn = child.InnerText;
                        }
                        else if (child.Name == "privateSettingOn")
                        {
                            c.windowsFirewall.PrivateSettingOn = child.InnerText;
                        }
                        else if (child.Name == "publicSettingOn")
                        {
                            c.windowsFirewall.PublicSettingOn = child.InnerText;
                        }
                        else if (child.Name == "gpDetected")
                        {
                            c.windowsFirewall.GroupPolicyDetected = child.InnerText;
                        }
                        else if (child.Name == "gpDomainOn")
                        {
                            c.windowsFirewall.GroupPolicyDomainOn = child.InnerText;
                        }
                        else if (child.Name == "gpStandardOn")
                        {
                            c.windowsFirewall.GroupPolicyStandardOn = child.InnerText;
                        }
                    }
                }
                else if (node.Name == "services")
                {
                    foreach (XmlNode child in node.ChildNodes)
                    {
                        // Each service has its own try, so a failure skips only that service and
                        // not the rest of the list.
                        try
                        {
                            WindowsService service = new WindowsService();
                            foreach (XmlNode serviceNode in child.ChildNodes)
                            {
                                if (serviceNode.Name == "name")
                                {
                                    service.Name = serviceNode.InnerText;
                                }
                                else if (serviceNode.Name == "displayName")
                                {
                                    service.DisplayName = serviceNode.InnerText;
                                }
                                else if (serviceNode.Name == "startName")
                                {
                                    service.StartName = serviceNode.InnerText;
                                }
                                else if (serviceNode.Name == "startMode")
                                {
                                    service.StartMode = serviceNode.InnerText;
                                }
                                else if (serviceNode.Name == "started")
                                {
                                    // Started is set only for 'true' in any case; any other text
                                    // keeps its default.
                                    if (serviceNode.InnerText.ToLower() == "true")
                                        service.Started = true;
                                }
                            }
                            // Cleaning happens once all children are read. The cleaned DisplayName
                            // is what the service product rules compare against.
                            service.DisplayName = OfficeApiUtil.CleanUpString(service.DisplayName);
                            service.Name = OfficeApiUtil.CleanUpString(service.Name);
                            service.StartMode = OfficeApiUtil.CleanUpString(service.StartMode);
                            service.StartName = OfficeApiUtil.CleanUpString(service.StartName);
                            assessment.haveWindowsServices = true;
                            c.WindowsServices.Add(service);
                        }
                        catch { }
                    }
                }
                else if (node.Name == "macosData")
                {
                    // macosData is read into a MacComputer and then mapped onto this Computer. The
                    // mapping overwrites fields such as IpAddresses, OperatingSystems, LastLogin,
                    // ProcessorName and Ram.
                    ParseMacData(c, node);
                }
                else if (node.Name == "hyperv")
                {
                    foreach (XmlNode child in node.ChildNodes)
                    {
                        if (child.Name == "hostName")
                        {
                            c.hyperVHost.hostName = child.InnerText;
                        }
                        else if (child.Name == "guestList")
                        {
                            foreach (XmlNode guestListNode in child.ChildNodes)
                            {
                                if (guestListNode.Name == "guest")
                                {
                                    var guest = new HyperVGuest();
                                    foreach (XmlNode guestNode in guestListNode.ChildNodes)
                                    {
                                        if (guestNode.Name == "creationTime")
                                        {
                                            guest.creationTime = guestNode.InnerText;
                                        }
                                        else if (guestNode.Name == "elementName")
                                        {
                                            guest.elementName = guestNode.InnerText;
                                        }
                                        else if (guestNode.Name == "enabledState")
                                        {
                                            guest.enabledState = guestNode.InnerText;
                                        }
                                        else if (guestNode.Name == "guestOperatingSystem")
                                        {
                                            guest.guestOperatingSystem = guestNode.InnerText;
                                        }
                                        else if (guestNode.Name == "healthState")
                                        {
                                            guest.healthState = guestNode.InnerText;
                                        }
                                        else if (guestNode.Name == "heartbeat")
                                        {
                                            guest.heartbeat = guestNode.InnerText;
                                        }
                                        else if (guestNode.Name == "memoryAvailable")
                                        {
                                            guest.memoryAvailable = guestNode.InnerText;
                                        }
                                        else if (guestNode.Name == "memoryUsage")
                                        {
                                            guest.memoryUsage = guestNode.InnerText;
                                        }
                                        else if (guestNode.Name == "name")
                                        {
                                            guest.name = guestNode.InnerText;
                                        }
                                        else if (guestNode.Name == "notes")
                                        {
                                            guest.notes = guestNode.InnerText;
                                        }
                                        else if (guestNode.Name == "numberOfProcessors")
                                        {
                                            guest.numberOfProcessors = guestNode.InnerText;
                                        }
                                        else if (guestNode.Name == "operationalStatus")
                                        {
                                            guest.operationalStatus = guestNode.InnerText;
                                        }
                                        else if (guestNode.Name == "processorLoad")
                                        {
                                            guest.processorLoad = guestNode.InnerText;
                                        }
                                        else if (guestNode.Name == "processorLoadHistory")
                                        {
                                            guest.processorLoadHistory = guestNode.InnerText;
                                        }
                                        else if (guestNode.Name == "statusDescriptions")
                                        {
                                            guest.statusDescriptions = guestNode.InnerText;
                                        }
                                        else if (guestNode.Name == "uptime")
                                        {
                                            guest.uptime = guestNode.InnerText;
                                        }
                                        else if (guestNode.Name == "guestIntrinsicExchangeItems")
                                        {
                                            foreach (XmlNode guestIExItemNode in guestNode.ChildNodes)
                                            {
                                                try
                                                {
                                                    string name = OfficeApiUtil.CleanUpString(guestIExItemNode.Name);
                                                    string value = OfficeApiUtil.CleanUpString(guestIExItemNode.InnerText);

                                                    // Dictionary.Add throws on a repeated item name. The
                                                    // catch keeps the first value and also skips the
                                                    // ipAddress copy for the repeat.
                                                    guest.guestIntrinsicExchangeItems.Add(name, value);

                                                    if (name == "NetworkAddressIPv4")
                                                        guest.ipAddress = value;
                                                }
                                                catch
                                                {
                                                }
                                            }
                                        }
                                    }
                                    c.hyperVHost.guestList.Add(guest);
                                    // haveHyperV is raised for each guest, so a host whose guest
                                    // list is empty does not raise it.
                                    assessment.haveHyperV = true;
                                }
                            }
                            try
                            {
                                HyperVGuestComparer comparer = new HyperVGuestComparer();
                                // Guests are sorted with HyperVGuestComparer after the whole list
                                // is read; a failure in the comparer leaves them in read order.
                                c.hyperVHost.guestList.Sort(comparer);
                            }
                            catch
                            {}
                        }
                    }
                }
                else if (node.Name == "Logon_Events")
                {
                    foreach (XmlNode logonEvent in node.ChildNodes)
                    {
                        LogonEvent le = new LogonEvent();
                        foreach (XmlNode leChild in logonEvent.ChildNodes)
                        {
                            if (leChild.Name == "accountDomain")
                                le.accountDomain = leChild.InnerText;
                            else if (leChild.Name == "accountName")
                                le.AccountName = leChild.InnerText;
                            else if (leChild.Name == "authPackage")
                                le.authPackage = leChild.InnerText;
                            else if (leChild.Name == "message")
                                le.message = leChild.InnerText;
                            else if (leChild.Name == "count")
                            {
                                // Int32.TryParse assigns 0 when the text is not a number, so a bad
                                // count ends as 0 rather than the previous value. The same holds
                                // for countLastDay, countLastWeek and eventId.
                                int val = le.Count;
                                Int32.TryParse(leChild.InnerText, out val);
                                le.Count = val;
                            }
                            else if (leChild.Name == "countLastDay")
                                Int32.TryParse(leChild.InnerText, out le.countLastDay);
                            else if (leChild.Name == "countLastWeek")
                                Int32.TryParse(leChild.InnerText, out le.countLastWeek);
                            else if (leChild.Name == "eventId")
                                Int32.TryParse(leChild.InnerText, out le.eventId);
                            else if (leChild.Name == "logonProcess")
                                le.logonProcess = leChild.InnerText;
                            else if (leChild.Name == "logonType")
                                le.logonType = leChild.InnerText;
                            else if (leChild.Name == "newestTime")
                                le.newestTime = leChild.InnerText;
                            else if (leChild.Name == "oldestTime")
                                le.oldestTime = leChild.InnerText;
                            else if (leChild.Name == "processName")
                                le.processName = leChild.InnerText;
                            else if (leChild.Name == "sourceAddress")
                                le.sourceAddress = leChild.InnerText;
                         }

                         //data includes null logon events, we'll just skip them.
                        if (le.AccountName == "" && le.accountDomain == "")
                            continue;

                        // A logon type that is empty or the text 'empty' on an event from
                        // winlogon.exe is treated as type '10'.
                        if (le.logonType == "empty" || le.logonType == "")
                        {
                            if (le.processName.ToLower().Contains("winlogon.exe"))
                                le.logonType = "10";
                        }


                        // An event counts as a failure when its id is none of 528, 540 and 4624,
                        // and its logon type is one of 2, 3, 7, 8, 9, 10 or 11. Example: id 1234
                        // with type '3' is a failure. Id 4624 with type '3' is not, and neither is
                        // any id with type '5' or an empty type.
                        if (le.eventId != 528 && 
                            le.eventId != 540 && 
                            le.eventId != 4624 &&  
                            (le.logonType == "2" ||
                            le.logonType == "3" ||
                            le.logonType == "10" ||
                            le.logonType == "7" ||
                            le.logonType == "8" ||
                            le.logonType == "9" ||
                            le.logonType == "11"))
 
                        {
                            le.failed = true;
                            c.haveLogonEventFailures = true;
                            assessment.haveLogonEventFailures = true;
                            haveLogonEventFailure = true;
                        }

                        // Every kept event, failed or not, raises the logon-event flags and is
                        // added to the computer.
                        haveLogonEvents = true;
                        assessment.haveLogonEvents = true;

                        c.LogonEvents.Add(le);
                    }
                }
                else if (node.Name == "videocontrollers")
                {
                    foreach (XmlNode videoNode in node.ChildNodes)
                    {
                        try
                        {
                            var video = new VideoController();
                            foreach (XmlNode videoChild in videoNode.ChildNodes)
                            {
                                if (videoChild.Name == "name")
                                {
                                    video.name = OfficeApiUtil.CleanUpString(videoChild.InnerText);
                                }
                                else if (videoChild.Name == "caption" || videoChild.Name == "cation")
                                {
                                    video.caption = OfficeApiUtil.CleanUpString(videoChild.InnerText);
                                }
                            }
                            c.videoControllers.Add(video);
                        }
                        catch { }
                    }
                }
                else if (node.Name == "drivers")
                {
                    foreach (XmlNode driverNode in node.ChildNodes)
                    {
                        try
                        {
                            var driver = new Driver();
                            foreach (XmlNode driverChild in driverNode.ChildNodes)
                            {
                                if (driverChild.Name == "date")
                                {
                                    try
                                    {
                                        // Driver dates use the same 14-digit pattern as
                                        // InstallDate, taking the part before the first '.'. A bad
                                        // value leaves Date unset, and the driver is still added.
                                        string[] dateParts = OfficeApiUtil.CleanUpString(driverChild.InnerText).Split(new char[] { '.' });
                                        IFormatProvider formatProvider = CultureInfo.CurrentCulture;
                                        string[] formatStrings = { "yyyyMMddHHmmss" };
                                        if (dateParts.Length > 0 && !string.IsNullOrEmpty(dateParts[0]))
                                        {
                                            DateTime driverDate = DateTime.ParseExact(dateParts[0], formatStrings, Thread.CurrentThread.CurrentCulture, DateTimeStyles.AllowWhiteSpaces);
                                            driver.Date = driverDate.ToString() ?? "";
                                        }
                                    }
                                    catch { }
                                }
                                else if (driverChild.Name == "description")
                                {
                                    driver.Description = OfficeApiUtil.CleanUpString(driverChild.InnerText);
                                }
                                else if (driverChild.Name == "deviceclass")
                                {
                                    driver.DeviceClass = OfficeApiUtil.CleanUpString(driverChild.InnerText);
                                }
                                else if (driverChild.Name == "devicename")
                                {
                                    driver.DeviceName = OfficeApiUtil.CleanUpString(driverChild.InnerText);
                                }
                                else if (driverChild.Name == "issigned")
                                {
                                    driver.IsSigned = OfficeApiUtil.CleanUpString(driverChild.InnerText);
                                }
                                else if (driverChild.Name == "manufacturer")
                                {
                                    driver.Manufacturer = OfficeApiUtil.CleanUpString(driverChild.InnerText);
                                }
                                else if (driverChild.Name == "providerName")
                                {
                                    driver.ProviderName = OfficeApiUtil.CleanUpString(driverChild.InnerText);
                                }
                                else if (driverChild.Name == "signer")
                                {
                                    driver.Signer = OfficeApiUtil.CleanUpString(driverChild.InnerText);
                                }
                                else if (driverChild.Name== "version")
                                {
                                    driver.Version = OfficeApiUtil.CleanUpString(driverChild.InnerText);
                                }
                            }
                            c.drivers.Add(driver);
                        }
                        catch { }
                    }
                }
            }

            // Runs after the loop, so OS fields placed directly under the computer element, when
            // present, take precedence over the nested OperatingSystem element.
            FixOsInfoIfNeeded(computerNode, c);

            c.ApplicationEventLog = OfficeApiUtil.CleanUpString(c.ApplicationEventLog);
            c.SystemEventLog = OfficeApiUtil.CleanUpString(c.SystemEventLog);
            c.ScheduledTasks = OfficeApiUtil.CleanUpString(c.ScheduledTasks);

            // Services are sorted with culture-sensitive CompareTo on Name. A null Name makes Sort
            // throw, and nothing in this method catches it.
            c.WindowsServices.Sort(delegate(WindowsService a, WindowsService b) { return a.Name.CompareTo(b.Name); });

            // Merges LastLogon and LastLogonTimestamp. Each is parsed in the current culture, a
            // year before 2000 counts as unset, and the later value wins. When only one parses to
            // a year from 2000 on, that one is used.
            DateTime current = new DateTime();
            DateTime alt = new DateTime();
            DateTime.TryParse(c.LastLogin, out current);
            DateTime.TryParse(c.LastLoginTimestamp, out alt);
            if (current.Year < 2000) current = new DateTime();
            if (alt.Year < 2000) alt = new DateTime();
            string lastLogin = "<never>";
            if (current > alt)
                lastLogin = current.ToString();
            else
                lastLogin = alt.ToString();
            // When both values were unset, the result is DateTime.MinValue, whose text contains
            // year '0001'; that case becomes '<never>'.
            if (lastLogin.Contains("0001"))
                c.LastLogin = "<never>";
            else
                c.LastLogin = lastLogin;

            // Takes the first non-empty value among OperatingSystems, OsVersionFromRegistry and
            // the Os caption.
            c.osBestValue = c.OperatingSystems;
            if (string.IsNullOrEmpty(c.osBestValue))
                c.osBestValue = c.OsVersionFromRegistry;
            if (string.IsNullOrEmpty(c.osBestValue))
                c.osBestValue = c.Os.Caption;

            // A printer whose portName equals a TCP/IP printer port's name, ignoring case, is
            // marked as not physically attached.
            foreach (TcpIpPrinterPort port in c.tcpIpPrinterPorts)
            {
                for (int i = 0; i < c.Printers.Count; i++)
                {
                    Printer p = c.Printers[i];
                    if (p.portName.ToLower() == port.name.ToLower())
                        p.isPhysicallyAttached = false;
                }
            }
    
            return c;
        }

        /// <summary>
        /// Replaces Computers. The domain-wide logon flags are passed by ref, so any computer with
        /// logon events or failures sets them on the Domain.
        /// </summary>
        public static void ProcessComputers(XmlNode domainNode, Domain d, NetworkAssessmentModel assessment)
        {
            d.Computers = new List<Computer>();
            foreach (XmlNode node in domainNode.ChildNodes)
            {
                if (node.Name == "computer")
                {
                    Computer c = ParseComputerNode(node, assessment,
                        ref d.haveLogonEvents,
                        ref d.haveLogonEventFailures);
                    if (c != null)
                    {
                        d.Computers.Add(c);
                    }
                }
            }
        }

        /// <summary>
        /// Builds a Printer from text children and reads the attributes bit mask. Example: '68' is
        /// 0x44, which contains PRINTER_ATTRIBUTE_LOCAL (0x40) and PRINTER_ATTRIBUTE_DEFAULT (0x04)
        /// but not NETWORK (0x10), so isLocal and isDefault become true. A value that fails to
        /// parse leaves attributes unchanged, and when attributes is 0 after the loop the printer
        /// is treated as local.
        /// </summary>
        public static Printer ParsePrinterNode(XmlNode printerNode)
        {
            Printer printer = new Printer();
            foreach (XmlNode child in printerNode.ChildNodes)
            {
                if (child.Name == "name")
                {
                    printer.Name = OfficeApiUtil.CleanUpString(child.InnerText);
                }
                else if (child.Name == "server")
                {
                    printer.Server = OfficeApiUtil.CleanUpString(child.InnerText);
                }
                else if (child.Name == "location")
                {
                    printer.Location = OfficeApiUtil.CleanUpString(child.InnerText);
                }
                else if (child.Name == "comment")
                {
                    printer.Comment = OfficeApiUtil.CleanUpString(child.InnerText);
                }
                else if (child.Name == "ip")
                {
                    printer.Ip = OfficeApiUtil.CleanUpString(child.InnerText);
                }
                else if (child.Name == "alertList")
                {
                    // Each alertList element replaces the list; only alert children are added,
                    // after CleanUpString.
                    printer.AlertList = new List<string>();
                    foreach (XmlNode alertNode in child.ChildNodes)
                    {
                        if (alertNode.Name == "alert")
                        {
                            printer.AlertList.Add(OfficeApiUtil.CleanUpString(alertNode.InnerText));
                        }
                    }
                }
                else if (child.Name == "attributes")
                {
                    uint val = 0;
                    if (uint.TryParse(OfficeApiUtil.CleanUpString(child.InnerText), out val))
                    {
                        printer.attributes = val;

                        if ((val & PRINTER_ATTRIBUTE_LOCAL) == PRINTER_ATTRIBUTE_LOCAL)
                            printer.isLocal = true;

                        if ((val & PRINTER_ATTRIBUTE_NETWORK) == PRINTER_ATTRIBUTE_NETWORK)
                            printer.isNetwork = true;

                        if ((val & PRINTER_ATTRIBUTE_DEFAULT) == PRINTER_ATTRIBUTE_DEFAULT)
                            printer.isDefault = true;
                    }
                }
                else if (child.Name == "portName")
                {
                    printer.portName = OfficeApiUtil.CleanUpString(child.InnerText);
                }
            }
            if (printer.attributes == 0)
                printer.isLocal = true;
            return printer;
        }

        /// <summary>
        /// Builds a TcpIpPrinterPort from cleaned text children. ParseComputerNode compares its
        /// name against printer port names.
        /// </summary>
        public static TcpIpPrinterPort ParseTcpIpPrinterPortNode(XmlNode parentNode)
        {
            TcpIpPrinterPort port = new TcpIpPrinterPort();
            foreach (XmlNode child in parentNode.ChildNodes)
            {
                if (child.Name == "name")
                {
                    port.name = OfficeApiUtil.CleanUpString(child.InnerText);
                }
                else if (child.Name == "description")
                {
                    port.description = OfficeApiUtil.CleanUpString(child.InnerText);
                }
                else if (child.Name == "hostAddress")
                {
                    port.hostAddress = OfficeApiUtil.CleanUpString(child.InnerText);
                }
                else if (child.Name == "portNumber")
                {
                    port.portNumber = OfficeApiUtil.CleanUpString(child.InnerText);
                }
                else if (child.Name == "protocol")
                {
                    port.protocol = OfficeApiUtil.CleanUpString(child.InnerText);
                }
            }
            return port;
        }


        /// <summary>
        /// Adds ip-to-mac pairs from rows that have both values, and the first MAC for an address
        /// wins. It adds to the existing ArpTable rather than replacing it, so several arpTable
        /// sections merge.
        /// </summary>
        public static void ProcessArpTable(XmlNode arpTableNode, NetworkAssessmentModel assessment)
        {
            try
            {
                foreach (XmlNode child in arpTableNode)
                {
                    if (child.Name == "row")
                    {
                        string ip = "";
                        string mac = "";
                        foreach (XmlNode record in child.ChildNodes)
                        {
                            if (record.Name == "ip")
                                ip = record.InnerText;
                            else if (record.Name == "mac")
                                mac = record.InnerText;
                        }
                        if (ip != "" && mac != "")
                        {
                            if (!assessment.ArpTable.ContainsKey(ip))
                                assessment.ArpTable.Add(ip, mac);
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Returns the text after the first occurrence of start, up to the next occurrence of end,
        /// or '' when either is missing. Example: src 'x: 12 Mb' followed by a newline, with start
        /// 'x:' and end the newline, gives ' 12 Mb'. A null src throws.
        /// </summary>
        public static string GetStringBetween(string src, string start, string end)
        {
            string rval = "";
            try
            {
                int start_pos = src.IndexOf(start);
                if (start_pos == -1) return "";
                rval = src.Substring(start_pos + start.Length);
                start_pos = rval.IndexOf(end);
                if (start_pos == -1) return "";
                rval = rval.Substring(0, start_pos);
            }
            catch (Exception e)
            {
                throw e;
            }
            return rval;
        }

        /// <summary>
        /// Returns the text before the first occurrence of find. Example: ('a.b.c', '.') gives 'a',
        /// and no match gives ''.
        /// </summary>
        public static string GetStringBefore(string src, string find)
        {
            string rval = "";
            try
            {
                int start_pos = src.IndexOf(find);
                if (start_pos == -1) return "";
                rval = src.Substring(0, start_pos);
            }
            catch (Exception e)
            {
                throw e;
            }
            return rval;
        }

        /// <summary>
        /// Returns the text after the first occurrence of find. Example: ('a.b.c', '.') gives
        /// 'b.c', and no match gives ''.
        /// </summary>
        public static string GetStringAfter(string src, string find)
        {
            string rval = "";
            try
            {
                int start_pos = src.IndexOf(find);
                if (start_pos == -1) return "";
                rval = src.Substring(start_pos + find.Length);
            }
            catch (Exception e)
            {
                throw e;
            }
            return rval;
        }

        /// <summary>
        /// Parses each ndt result into an Ndt with its slowest link, upload and download speed, and
        /// stores the best and worst speeds in InternetAccess. It switches to en-US while parsing
        /// so that '.' decimals parse and per-server strings use '.'. It then restores the culture
        /// before formatting the summaries. assessment.InternetAccess must already exist;
        /// ProcessInternetAccess creates it.
        /// </summary>
        public static void ProcessNdts(XmlNode parentNode, NetworkAssessmentModel assessment)
        {
            CultureInfo originalCulture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");

            try
            {
                
                assessment.NdtList = new List<Ndt>();
                double downloadSpeed = 0.0;
                double uploadSpeed = 0.0;
                // The minimums start at 999999 so the first parsed speed replaces them. If no
                // server yields a speed, the minimum summaries read 999999.00 Mb/s.
                double downloadSpeedMin = 999999.0;
                double uploadSpeedMin = 999999.0;

                foreach (XmlNode child in parentNode.ChildNodes)
                {
                    if (child.Name == "ndt")
                    {
                        Ndt ndt = new Ndt();
                        foreach(XmlNode node in child.ChildNodes)
                        {
                            if (node.Name == "ndtServer")
                            {
                                ndt.server = node.InnerText;
                            }
                            else if (node.Name == "ndtLocation")
                            {
                                ndt.location = node.InnerText;
                            }
                            else if (node.Name == "ndtOutput")
                            {
                                ndt.output = node.InnerText;
                                try
                                {
                                    // Takes the rest of the line after the slowest-link phrase,
                                    // trimmed; a missing phrase gives ''.
                                    ndt.slowestLink = GetStringBetween(ndt.output, "The slowest link in the end-to-end path is a", "\n").Trim();

                                    double tmpupload = 0.0;
                                    double tmpDownload = 0.0;
                                    string uploadMetric = "";
                                    string downloadMetric = "";
                                    // Example: a line ending in '(client to server) 945.32 kb/s'
                                    // is split on spaces. The next-to-last piece, '945.32', is the
                                    // value and 'kb/s' the unit. A unit starting with kb divides
                                    // by 1000 and rounds to 2 places, giving 0.95, formatted as
                                    // '0.95 Mb/s'; other units are formatted as given.
                                    string uploadString = GetStringBetween(ndt.output, "(client to server)", "\n").Trim();
                                    string[] uploadList = uploadString.Split(new char[] { ' ' });
                                    if (uploadList.Length > 2)
                                    {
                                        // TryParse leaves 0 when the piece is not a number, and
                                        // that 0 still updates the minimum below.
                                        double.TryParse(uploadList[uploadList.Length - 2], out tmpupload);
                                        uploadMetric = uploadList[uploadList.Length - 1];
                                        if (uploadMetric.ToLower().StartsWith("kb"))
                                        {
                                            tmpupload = tmpupload / 1000;
                                            tmpupload = Math.Round(tmpupload, 2);
                                            uploadMetric = "Mb/s";
                                        }


                                        ndt.upload = string.Format("{0:0.00}", tmpupload) + " Mb/s";
                                        uploadSpeed = Math.Max(uploadSpeed, tmpupload);
                                        uploadSpeedMin = Math.Min(uploadSpeedMin, tmpupload);
                                    }

                                    // The download side reads the '(server to client)' line with
                                    // the same value, unit and kb conversion steps.
                                    string downloadString = GetStringBetween(ndt.output, "(server to client)", "\n").Trim();
                                    string[] downloadList = downloadString.Split(new char[] { ' ' });
                                    if (downloadList.Length > 2)
                                    {
                                        double.TryParse(downloadList[downloadList.Length - 2], out tmpDownload);
                                        downloadMetric = downloadList[downloadList.Length - 1];
                                        if (downloadMetric.ToLower().StartsWith("kb"))
                                        {
                                            tmpDownload = tmpDownload / 1000;
                                            tmpDownload = Math.Round(tmpDownload, 2);
                                            downloadMetric = "Mb/s";
                                        }

                                        ndt.download = string.Format("{0:0.00}", tmpDownload) + " Mb/s";
                                        downloadSpeed = Math.Max(downloadSpeed, tmpDownload);
                                        downloadSpeedMin = Math.Min(downloadSpeedMin, tmpDownload);
                                    }

                                }
                                catch { }
                            }
                            else if (node.Name == "ndtError")
                            {
                                ndt.error = node.InnerText;
                            }
                        }
                        assessment.NdtList.Add(ndt);
                        // Any result whose error text lacks 'offline at time of run' marks the
                        // server as reached.
                        if (!ndt.error.Contains("offline at time of run"))
                            assessment.InternetAccess.ndtServerSuccess = true;
                    }
                }
                
                // The culture is restored before the summaries are formatted, so they use the
                // caller's decimal separator.
                Thread.CurrentThread.CurrentCulture = originalCulture;

                assessment.InternetAccess.UploadSpeed = string.Format("{0:0.00}", uploadSpeed) + " Mb/s";
                assessment.InternetAccess.DownloadSpeed = string.Format("{0:0.00}", downloadSpeed) + " Mb/s";

                assessment.InternetAccess.UploadSpeedMin = string.Format("{0:0.00}", uploadSpeedMin) + " Mb/s";
                assessment.InternetAccess.DownloadSpeedMin = string.Format("{0:0.00}", downloadSpeedMin) + " Mb/s";

            }
            catch {  }

            // Restored again here, so the caller's culture returns even when the try block threw.
            Thread.CurrentThread.CurrentCulture = originalCulture;


            // A comma in the summary means the caller's culture uses ',' as the decimal separator.
            // The per-server strings, formatted under en-US, are converted to match. Example:
            // '0.95 Mb/s' becomes '0,95 Mb/s'.
            if (assessment.InternetAccess.UploadSpeed.Contains(","))
            {
                foreach (Ndt n in assessment.NdtList)
                {
                    n.download = n.download.Replace(".", ",");
                    n.upload = n.upload.Replace(".", ",");
                }
            }
        }


        /// <summary>
        /// Reads one raw tool report. It scans header lines until the security assessment, computer
        /// name and IP address are all found. It then looks for update issues after a 'Security
        /// Updates Scan Results' line, and for the first operating-system issue with its admin
        /// account table. It returns null when the three headers never all appear or parsing
        /// throws, and it sets haveMbsaPatches once an update issue is read.
        /// </summary>
        public static Msba ParseMbsaRawOutput(string text, ref bool haveMbsaPatches)
        {
            try
            {
                Msba mbsa = new Msba();
                string assessment = "";
                string computer = "";
                string ip = "";
                bool retVal = false;
                string[] parts = text.Split(new char[] { '\n' });
                for (int i = 0; i < parts.Length; i++)
                {
                    string s = parts[i].Trim();
                    if (s.StartsWith("Security assessment:"))
                    {
                        // The Substring offsets equal the label lengths: 'Security assessment:'
                        // has 20 characters, 'Computer name:' 14 and 'IP address:' 11. Example:
                        // 'Computer name: PC1' gives 'PC1' after Trim.
                        assessment = s.Substring(20).Trim();
                    }
                    else if (s.StartsWith("Computer name:"))
                    {
                        computer = s.Substring(14).Trim();
                    }
                    else if (s.StartsWith("IP address:"))
                    {
                        ip = s.Substring(11).Trim();
                    }

                    // The check runs after every header line, so the block below starts right
                    // after whichever of the three labels came last.
                    if (assessment != "" && computer != "" && ip != "")
                    {
                        mbsa.Computer = computer;
                        mbsa.Ip = ip;
                        mbsa.Assessment = assessment;
                        retVal = true;

                        bool startZone = false;
                        
                        // Skips the header line that completed the set.
                        i++;
                        while (i < parts.Length)
                        {
                            string curLine = parts[i].Trim();
                            if (!startZone && curLine.StartsWith("Security Updates Scan Results"))
                            {
                                startZone = true;
                            }
                            else if (startZone && curLine.StartsWith("Issue:"))
                            {
                                try
                                {
                                    MbsaIssue issue = new MbsaIssue();
                                    // 'Issue:' has 6 characters, and Substring(7) also drops the
                                    // space after it. Score and result come from the next two
                                    // lines, cut after 'Score: ' and 'Result: '. A missing line or
                                    // short text throws, and the issue is skipped, but the index
                                    // still advances by two.
                                    issue.Issue = curLine.Substring(7).Trim();
                                    issue.Score = parts[i + 1].Trim().Substring(7).Trim();
                                    issue.Result = parts[i + 2].Trim().Substring(8).Trim();
                                    mbsa.IssueList.Add(issue);
                                    haveMbsaPatches = true;
                                }
                                catch { }
                                // Together with the i++ at the bottom of the loop, this moves past
                                // the issue's three lines.
                                i += 2;
                            }
                            else if (curLine.StartsWith("Operating System Scan Results"))
                            {
                                // Operating-system results end the scan. The first Issue line
                                // after the marker fills mbsa.Admin, and the account table after
                                // it is read to the end of the text.
                                i++;
                                for (; i < parts.Length; i++)
                                {
                                    string curOsLine = parts[i].Trim();
                                    if (curOsLine.StartsWith("Issue:"))
                                    {
                                        try
                                        {
                                            mbsa.Admin.Issue = curOsLine.Substring(7).Trim();
                                            mbsa.Admin.Score = parts[i + 1].Trim().Substring(7).Trim();
                                            mbsa.Admin.Result = parts[i + 2].Trim().Substring(8).Trim();
                                            i += 2;

                                            while (i < parts.Length)
                                            {
                                                string curAdminLine = parts[i].Trim();
                                                // Account rows start with '|'. The table's header
                                                // row is recognized by containing 'weak password'
                                                // and is skipped.
                                                if (!curAdminLine.StartsWith("|") || curAdminLine.ToLower().Contains("weak password"))
                                                {
                                                    //ignore this line
                                                }
                                                else
                                                {
                                                    string[] bits = curAdminLine.Split(new char[] { '|' });
                                                    // Example: '| Guest | No | No | Yes |' splits into
                                                    // six pieces, with empty text before the first bar
                                                    // and after the last. This gives User 'Guest',
                                                    // WeakPassword 'No', LockedOut 'No' and Disabled
                                                    // 'Yes'.
                                                    if (bits.Length == 6)
                                                    {
                                                        MbsaAccount account = new MbsaAccount();
                                                        account.User = bits[1].Trim();
                                                        account.WeakPassword = bits[2].Trim();
                                                        account.LockedOut = bits[3].Trim();
                                                        account.Disabled = bits[4].Trim();
                                                        mbsa.Admin.AccountList.Add(account);
                                                    }
                                                }
                                                i++;
                                            } // end of acounts parsing loop
                                            // Leaves the OS loop after the first issue's table;
                                            // the break that follows ends the main scan too.
                                            break;
                                       }
                                        catch { }
                                    }
                                }
                                break;
                            }
                            i++;
                        } // end of main while loop 
                        // Only the first complete set of headers is processed; later report blocks
                        // in the same text are ignored.
                        break;
                    }
                }
                if (retVal)
                    return mbsa;
            }
            catch { }
            return null;
        }

        /// <summary>
        /// Copies macosData children into a MacComputer grouped as software, diagnostics, firewall,
        /// hardware, memory banks, NICs, apps, last login and mount points. It then maps them onto
        /// the Computer. The whole read is in one try, so an exception keeps what was read so far,
        /// and the mapping still runs.
        /// </summary>
        private static void ParseMacData(Computer computer, XmlNode macNode)
        {
            MacComputer macComputer = new MacComputer();

            try
            {
                foreach (XmlNode child in macNode.ChildNodes)
                {
                    if (child.Name == "software")
                    {
                        foreach (XmlNode macChild in child.ChildNodes)
                        {
                            if (macChild.Name == "bootMode")
                                macComputer.software.bootMode = macChild.InnerText;
                            else if (macChild.Name == "bootVolume")
                                macComputer.software.bootVolume = macChild.InnerText;
                            else if (macChild.Name == "computerName")
                                macComputer.software.computerName = macChild.InnerText;
                            else if (macChild.Name == "kernelVersion")
                                macComputer.software.kernelVersion = macChild.InnerText;
                            else if (macChild.Name == "secureVirtualMemory")
                                macComputer.software.secureVirtualMemory = macChild.InnerText;
                            else if (macChild.Name == "sixtyFourBitKernelAndExtensions")
                                macComputer.software.sixtyFourBitKernelAndExtensions = macChild.InnerText;
                            else if (macChild.Name == "systemVersion")
                                macComputer.software.systemVersion = macChild.InnerText;
                            else if (macChild.Name == "userName")
                                macComputer.software.userName = macChild.InnerText;
                        }
                    }
                    else if (child.Name == "diagnostics")
                    {
                        foreach (XmlNode macChild in child.ChildNodes)
                        {
                            if (macChild.Name == "lastRun")
                                macComputer.diagnostics.lastRun = macChild.InnerText;
                            else if (macChild.Name == "result")
                                macComputer.diagnostics.result = macChild.InnerText;
                        }
                    }
                    else if (child.Name == "firewall")
                    {
                        foreach (XmlNode macChild in child.ChildNodes)
                        {
                            if (macChild.Name == "firewallLogging")
                                macComputer.firewall.firewallLogging = macChild.InnerText;
                            else if (macChild.Name == "mode")
                                macComputer.firewall.mode = macChild.InnerText;
                            else if (macChild.Name == "stealthMode")
                                macComputer.firewall.stealthMode = macChild.InnerText;
                        }
                    }
                    else if (child.Name == "hardware")
                    {
                        foreach (XmlNode macChild in child.ChildNodes)
                        {
                            if (macChild.Name == "bootROMVersion")
                                macComputer.hardware.bootROMVersion = macChild.InnerText;
                            else if (macChild.Name == "busSpeed")
                                macComputer.hardware.busSpeed = macChild.InnerText;
                            else if (macChild.Name == "hardwareUUID")
                                macComputer.hardware.hardwareUUID = macChild.InnerText;
                            else if (macChild.Name == "l2Cach")
                                macComputer.hardware.l2Cach = macChild.InnerText;
                            else if (macChild.Name == "memory")
                                macComputer.hardware.memory = macChild.InnerText;
                            else if (macChild.Name == "modelIdentifier")
                                macComputer.hardware.modelIdentifier = macChild.InnerText;
                            else if (macChild.Name == "modelName")
                                macComputer.hardware.modelName = macChild.InnerText;
                            else if (macChild.Name == "numberOfProcessors")
                                macComputer.hardware.numberOfProcessors = macChild.InnerText;
                            else if (macChild.Name == "processorName")
                                macComputer.hardware.processorName = macChild.InnerText;
                            else if (macChild.Name == "processorSpeed")
                                macComputer.hardware.processorSpeed = macChild.InnerText;
                            else if (macChild.Name == "serialNumber")
                                macComputer.hardware.serialNumber = macChild.InnerText;
                            else if (macChild.Name == "smcVersion")
                                macComputer.hardware.smcVersion = macChild.InnerText;
                            else if (macChild.Name == "totalNumberOfCores")
                                macComputer.hardware.totalNumberOfCores = macChild.InnerText;
                        }
                    }
                    else if (child.Name == "memoryBanks")
                    {
                        //memoryBanks
                        foreach (XmlNode memChild in child.ChildNodes)
                        {
                            if (memChild.Name == "memoryBank")
                            {
                                MacMemoryBank mb = new MacMemoryBank();
                                foreach (XmlNode membankNode in memChild.ChildNodes)
                                {
                                    if (membankNode.Name == "manufacturer")
                                        mb.manufacturer = membankNode.InnerText;
                                    else if (membankNode.Name == "name")
                                        mb.name = membankNode.InnerText;
                                    else if (membankNode.Name == "partNumber")
                                        mb.partNumber = membankNode.InnerText;
                                    else if (membankNode.Name == "serialNumber")
                                        mb.serialNumber = membankNode.InnerText;
                                    else if (membankNode.Name == "size")
                                        mb.size = membankNode.InnerText;
                                    else if (membankNode.Name == "speed")
                                        mb.speed = membankNode.InnerText;
                                    else if (membankNode.Name == "status")
                                        mb.status = membankNode.InnerText;
                                    else if (membankNode.Name == "type")
                                        mb.type = membankNode.InnerText;
                                }
                                // Only memoryBank children become MacMemoryBank entries;
                                // MapMacToComputer turns them into MemoryBank rows.
                                macComputer.memoryBankList.Add(mb);
                            }
                        }
                    }
                    else if (child.Name == "nics")
                    {
                        foreach (XmlNode nicChild in child.ChildNodes)
                        {
                            if (nicChild.Name == "nic")
                            {
                                MacNetwork net = new MacNetwork();

                                foreach (XmlNode netNode in nicChild.ChildNodes)
                                {
                                    if (netNode.Name == "bsdDeviceName")
                                        net.bsdDeviceName = netNode.InnerText;
                                    else if (netNode.Name == "ethernetMacAddress")
                                        net.ethernetMacAddress = netNode.InnerText;
                                    else if (netNode.Name == "hardware")
                                        net.hardware = netNode.InnerText;
                                    else if (netNode.Name == "hasIpAssigned")
                                        net.hasIpAssigned = netNode.InnerText;
                                    else if (netNode.Name == "ipV4Addresses")
                                        net.ipV4Addresses = netNode.InnerText;
                                    else if (netNode.Name == "ipV4ConfigurationMethod")
                                        net.ipV4ConfigurationMethod = netNode.InnerText;
                                    else if (netNode.Name == "ipV4InterfaceName")
                                        net.ipV4InterfaceName = netNode.InnerText;
                                    else if (netNode.Name == "ipV4Router")
                                        net.ipV4Router = netNode.InnerText;
                                    else if (netNode.Name == "ipV4SubnetMasks")
                                        net.ipV4SubnetMasks = netNode.InnerText;
                                    else if (netNode.Name == "type")
                                        net.type = netNode.InnerText;
                                }
                                // Every nic child is kept here; MapMacToComputer later skips those
                                // without bsdDeviceName when building Nics.
                                macComputer.networkList.Add(net);
                            }
                        }
                    }
                    else if (child.Name == "apps")
                    {
                        foreach (XmlNode appNode in child.ChildNodes)
                        {
                            if (appNode.Name == "app")
                            {
                                MacApp memApp = new MacApp();

                                foreach (XmlNode memAppNode in appNode.ChildNodes)
                                {
                                    if (memAppNode.Name == "location")
                                        memApp.location = memAppNode.InnerText;
                                    else if (memAppNode.Name == "name")
                                        memApp.name = memAppNode.InnerText;
                                    else if (memAppNode.Name == "version")
                                        memApp.version = memAppNode.InnerText;
                                }
                                macComputer.appList.Add(memApp);
                            }
                        }
                    }
                    else if (child.Name == "lastLogin")
                    {
                        foreach (XmlNode macLogonNode in child.ChildNodes)
                        {
                            if (macLogonNode.Name == "date")
                                macComputer.lastLogin.date = macLogonNode.InnerText;
                            else if (macLogonNode.Name == "from")
                                macComputer.lastLogin.from = macLogonNode.InnerText;
                            else if (macLogonNode.Name == "user")
                                macComputer.lastLogin.user = macLogonNode.InnerText;
                        }
                    }
                    else if (child.Name == "mountPoints")
                    {
                        foreach (XmlNode mountNode in child.ChildNodes)
                        {
                            if (mountNode.Name == "mountPoint")
                            {
                                MacMountPoint mp = new MacMountPoint();
                                foreach (XmlNode mountChild in mountNode.ChildNodes)
                                {
                                    if (mountChild.Name == "availGb")
                                        mp.availGb = mountChild.InnerText;
                                    else if (mountChild.Name == "capacity")
                                        mp.capacity = mountChild.InnerText;
                                    else if (mountChild.Name == "filesystem")
                                        mp.filesystem = mountChild.InnerText;
                                    else if (mountChild.Name == "mountedOn")
                                        mp.mountedOn = mountChild.InnerText;
                                    else if (mountChild.Name == "totalGb")
                                        mp.totalGb = mountChild.InnerText;
                                    else if (mountChild.Name == "usedGb")
                                        mp.usedGb = mountChild.InnerText;
                                }
                                macComputer.mountPointList.Add(mp);
                            }
                        }
                    }  
                }
            }
            catch { }

            computer.macComputer = macComputer;
            // Runs even when the read above stopped early, so the mapped fields reflect whatever
            // data was read.
            MapMacToComputer(computer);
        }

        /// <summary>
        /// Copies MacComputer data onto the Computer's common fields: joined IPv4 addresses, OS
        /// version, last login, processor, RAM in MB, CPU counts, model, memory banks, CPUs, NICs,
        /// OS manufacturer and version, and disks from mount points. Each list section has its own
        /// try, so a failure in one does not stop the others.
        /// </summary>
        private static void MapMacToComputer(Computer computer)
        {
            List<string> ipaddresses = new List<string>();
            foreach (MacNetwork net in computer.macComputer.networkList)
            {
                if (string.IsNullOrEmpty(net.ipV4Addresses))
                    continue;

                if (!ipaddresses.Contains(net.ipV4Addresses))
                    ipaddresses.Add(net.ipV4Addresses);
            }
            // Distinct non-empty ipV4Addresses values are joined with ', '; with none, IpAddresses
            // becomes an empty string.
            computer.IpAddresses = string.Join(", ", ipaddresses.ToArray());
            
            computer.OperatingSystems = computer.macComputer.software.systemVersion;
            computer.LastLogin = computer.macComputer.lastLogin.date;

            try
            {
                // The last-login text is parsed with pattern 'MMM d HH:mm' in the current culture,
                // that is, a month abbreviation, a day and a time with no year. When parsing
                // fails, the raw date text assigned just above stays in LastLogin.
                string[] formatStrings = { "MMM d HH:mm" };
                DateTime lastLoginDate = DateTime.ParseExact(computer.macComputer.lastLogin.date, formatStrings, Thread.CurrentThread.CurrentCulture, DateTimeStyles.AllowWhiteSpaces);
                computer.LastLogin = lastLoginDate.ToString() ?? "";
            }
            catch { }

            computer.ProcessorName = computer.macComputer.hardware.processorName + " " + computer.macComputer.hardware.processorSpeed;
            // RAM ends up in MB. '16384 MB' becomes '16384', and '8 GB' becomes 8 * 1024 = '8192'.
            // A GB value that is not a whole number, such as '1.5 GB', fails TryParse and becomes
            // '0'.
            if (computer.macComputer.hardware.memory.Contains("MB"))
                computer.Ram = computer.macComputer.hardware.memory.Replace("MB", string.Empty).Trim();
            else if (computer.macComputer.hardware.memory.Contains("GB"))
            {
                try
                {
                    string rStr = computer.macComputer.hardware.memory.Replace("GB", string.Empty).Trim();
                    int rInt = 0;
                    Int32.TryParse(rStr, out rInt);
                    rInt *= 1024;
                    computer.Ram = rInt.ToString() ?? "";
                }
                catch
                {
                    computer.Ram = computer.macComputer.hardware.memory;
                }
            }
            else
                computer.Ram = computer.macComputer.hardware.memory;

            computer.CpuCount = computer.macComputer.hardware.numberOfProcessors;
            computer.CpuCoreCount = computer.macComputer.hardware.totalNumberOfCores;
            computer.MakeModel = computer.macComputer.hardware.modelName;

            try
            {
                foreach (MacMemoryBank memBank in computer.macComputer.memoryBankList)
                {
                    MemoryBank b = new MemoryBank();
                    b.Name = memBank.name;

                    // A status of 'empty', in any case, means Available 'True'. A name containing
                    // 'dimm' sets Form to 'DIMM', and any other name sets 'Unknown'. Speed loses
                    // its 'MHz' suffix, so '1600 MHz' becomes '1600'.
                    if (memBank.status.ToLower() == "empty")
                        b.Available = "True";
                    else
                        b.Available = "False";

                    if (memBank.name.ToLower().Contains("dimm"))
                        b.Form = "DIMM";
                    else
                        b.Form = "Unknown";

                    b.Detail = memBank.type;
                    b.Size = memBank.size;
                    b.Speed = memBank.speed.Replace("MHz", string.Empty).Trim();

                    computer.MemoryBanks.Add(b);
                }
            }
            catch { }

            try
            {
                int processorCount = 0;
                Int32.TryParse(computer.macComputer.hardware.numberOfProcessors, out processorCount);
                int coreCount = 0;
                Int32.TryParse(computer.macComputer.hardware.totalNumberOfCores, out coreCount);

                // Cores per CPU is total cores divided by processors, using integer division.
                // Example: 2 processors and 8 cores give CPU0 and CPU1 with 4 cores each. 1
                // processor and 4 cores give a single CPU0 with 4. Counts that do not parse give 0
                // processors, so all cores go to one CPU0, and 0 cores becomes 1.
                int cores = coreCount;
                if (processorCount != 0)
                    cores = coreCount / processorCount;
                if (cores == 0)
                    cores = 1;

                if (processorCount < 2)
                {
                    Cpu cpu = new Cpu();
                    cpu.Name = computer.macComputer.hardware.processorName;
                    cpu.Tag = "CPU0";
                    cpu.Cores = cores.ToString() ?? "";
                    computer.Cpus.Add(cpu);
                }
                else
                {
                    for (int i = 0; i < processorCount; i++)
                    {
                        Cpu cpu = new Cpu();
                        cpu.Name = computer.macComputer.hardware.processorName;
                        cpu.Tag = "CPU" + i.ToString();
                        cpu.Cores = cores.ToString() ?? "";
                        computer.Cpus.Add(cpu);
                    }
                }
            }
            catch { }

            try
            {
                foreach (MacNetwork net in computer.macComputer.networkList)
                {
                    // Interfaces with an empty bsdDeviceName are skipped, and a missing MAC is
                    // stored as 'unknown'.
                    if (net.bsdDeviceName == "")
                        continue;

                    Nic nic = new Nic();
                    nic.MacAddress = net.ethernetMacAddress;
                    if (string.IsNullOrEmpty(net.ethernetMacAddress))
                        nic.MacAddress = "unknown";
                    nic.IpAddresses = net.ipV4Addresses;
                    nic.ServiceName = net.type;
                    nic.Caption = net.bsdDeviceName;

                    computer.Nics.Add(nic);
                }
            }
            catch { }

            // Os.Manufacturer is set to a fixed vendor string, and Os.OsVersion to the kernel
            // version.
            computer.Os.Manufacturer = "Apple";
            computer.Os.OsVersion = computer.macComputer.software.kernelVersion;

            try
            {
                foreach (MacMountPoint mountPoint in computer.macComputer.mountPointList)
                {
                    // Each mount point becomes a Disk with the mount path as Drive; the sizes keep
                    // the GB text from the source.
                    Disk d = new Disk();
                    d.Avail = mountPoint.availGb;
                    d.Drive = mountPoint.mountedOn;
                    d.Total = mountPoint.totalGb;
                    computer.Disks.Add(d);
                }
            }
            catch { }

            try
            {
                MacAppComparerNameThenVersion comparer = new MacAppComparerNameThenVersion();
                // Apps are sorted by name, then version, using MacAppComparerNameThenVersion; a
                // comparer failure leaves them in read order.
                computer.macComputer.appList.Sort(comparer);
            }
            catch { }
        }

        /// <summary>
        /// Loads detection rules from the named file in the working directory, then from the same
        /// file name in an application-data subfolder when it exists. It keeps only lines with
        /// exactly four tab-separated fields and drops exact duplicate lines. Read errors are
        /// written to the console, and the lines gathered so far are kept.
        /// </summary>
        public static string[] GetDetectByServicesLines(string filename)
        {
            List<string> rValue = new List<string>();
            try
            {
                string[] lines = File.ReadAllLines(filename);
                foreach (string line in lines)
                {
                    string[] parts = line.Trim().Split(new char[] { '\t' });
                    if (parts.Length != 4)
                        continue;
                    // Duplicates are compared on the untrimmed line, so two lines that differ only
                    // in surrounding whitespace are both kept.
                    if (!rValue.Contains(line))
                        rValue.Add(line);
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }

            //Load in additional user defined detect by service information
            try
            {
                // The user copy lives under the per-user application data folder. Its lines are
                // appended after the working-directory lines, under the same filter.
                string filePath = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData), "NetworkDetective");
                filePath = System.IO.Path.Combine(filePath, filename);
                if (System.IO.File.Exists(filePath))
                {
                    string[] lines = File.ReadAllLines(filePath);
                    foreach (string line in lines)
                    {
                        string[] parts = line.Trim().Split(new char[] { '\t' });
                        if (parts.Length != 4)
                            continue;
                        if (!rValue.Contains(line))
                            rValue.Add(line);
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }

            return rValue.ToArray();
        }

        /// <summary>
        /// Applies the same four-field and duplicate filter to lines already in memory, such as the
        /// split embedded resource.
        /// </summary>
        public static string[] GetDetectByServicesLines(string[] lines)
        {
            List<string> rValue = new List<string>();
            try
            {
                foreach (string line in lines)
                {
                    string[] parts = line.Trim().Split(new char[] { '\t' });
                    if (parts.Length != 4)
                        continue;
                    if (!rValue.Contains(line))
                        rValue.Add(line);
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }
            return rValue.ToArray();
        }

        /// <summary>
        /// Applies service detection rules to every computer in the domains and in the scan
        /// records. Each rule line holds product codes, a service display name, an optional regex
        /// and a product name, separated by tabs. Rules come from detectbyservice.txt plus the
        /// user's copy when that file exists; otherwise they come from the embedded resource. A
        /// service matches by case-insensitive display name, or failing that by the regex. An
        /// invalid regex throws, and that rule is skipped.
        /// </summary>
        public static void MapServiceProductsForComputers(NetworkAssessmentModel data)
        {
            string localFile = "detectbyservice.txt";
            string[] lines = new string[0];

            if (System.IO.File.Exists(localFile))
            {
                lines = GetDetectByServicesLines(localFile);
            }

            // The embedded rules are used when the local file is absent or yields no valid lines.
            if (lines.Length == 0)
            {
                string s = Properties.Resources.detectbyservice;
                // The resource text is split on Environment.NewLine, and empty lines are dropped
                // before filtering.
                string[] sLines = s.Split(new string[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
                lines = GetDetectByServicesLines(sLines);
            }

            foreach (string line in lines)
            {
                string[] parts = line.Trim().Split(new char[] { '\t' });
                if (parts.Length != 4)
                    continue;
                string productCodes = parts[0].Trim();
                string serviceName = parts[1].Trim();
                string serviceExpression = parts[2].Trim();
                string productName = parts[3].Trim();

                Regex rg = null;
                try
                {
                    // An empty expression leaves rg null, so only exact display-name matches apply
                    // for that rule.
                    if (serviceExpression != "")
                        rg = new Regex(serviceExpression, RegexOptions.IgnoreCase);


                    foreach (Domain d in data.Domains)
                    {
                        foreach (Computer c in d.Computers)
                        {
                            foreach (WindowsService s in c.WindowsServices)
                            {
                                if (s.DisplayName.ToLower() == serviceName.ToLower())
                                    AddServiceProduct(c, productCodes, productName, s.Started);
                                else if (rg != null)
                                {
                                    Match m = rg.Match(s.DisplayName);
                                    if (m.Success)
                                        AddServiceProduct(c, productCodes, productName, s.Started);
                                }
                            }
                        }
                    }

                    // Scan-record computers include those linked by SetNonAD, which runs earlier.
                    // A computer reachable both ways is checked twice, and AddServiceProduct
                    // absorbs that because it keys products by name.
                    foreach (ScanRecord s in data.ScanRecords)
                    {
                        if (s.WindowsComputer == null)
                            continue;
                        foreach (WindowsService w in s.WindowsComputer.WindowsServices)
                        {
                            if (w.DisplayName.ToLower() == serviceName.ToLower())
                                AddServiceProduct(s.WindowsComputer, productCodes, productName, w.Started);
                            else if (rg != null)
                            {
                                Match m = rg.Match(w.DisplayName);
                                if (m.Success)
                                    AddServiceProduct(s.WindowsComputer, productCodes, productName, w.Started);
                            }
                        }
                    }
                }
                catch (Exception e) { Console.WriteLine(e.ToString()); }
            }
        }

        /// <summary>
        /// Keys products by name. The first match records the codes and running state, and later
        /// matches can only switch running on. Example: a stopped match followed by a started match
        /// for the same product leaves running true, and so does the reverse order.
        /// </summary>
        private static void AddServiceProduct(Computer computer, string productCodes, string productName, bool started)
        {
            try
            {
                if (!computer.serviceProducts.ContainsKey(productName))
                {
                    ServiceProduct p = new ServiceProduct();
                    p.name = productName;
                    p.codes = productCodes;
                    p.running = started;
                    computer.serviceProducts.Add(productName, p);
                }
                else
                {
                    if (started)
                    {
                        ServiceProduct p = computer.serviceProducts[productName];
                        p.running = true;
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Same merge rule as AddServiceProduct, but stored in appProducts; the caller always
        /// passes started as true.
        /// </summary>
        private static void AddAppProduct(Computer computer, string productCodes, string productName, bool started)
        {
            if (!computer.appProducts.ContainsKey(productName))
            {
                ServiceProduct p = new ServiceProduct();
                p.name = productName;
                p.codes = productCodes;
                p.running = started;
                computer.appProducts.Add(productName, p);
            }
            else
            {
                if (started)
                {
                    ServiceProduct p = computer.appProducts[productName];
                    p.running = true;
                }
            }
        }


        /// <summary>
        /// Reads the same three headers as the raw parser into mbsa, creating it when null. The
        /// first Issue line after them becomes the admin check, with its score, result and account
        /// table read to the end of the text. No section marker is needed, unlike the raw parser.
        /// Assessment is set here, which lets ProcessMbsaRanges keep the row.
        /// </summary>
        public static void ParseMbsaPasswordOutput(ref Msba mbsa, string text)
        {
            try
            {
                if (mbsa == null)
                    mbsa = new Msba();
                string assessment = "";
                string computer = "";
                string ip = "";
                string[] parts = text.Split(new char[] { '\n' });
                for (int i = 0; i < parts.Length; i++)
                {
                    string s = parts[i].Trim();
                    if (s.StartsWith("Security assessment:"))
                    {
                        assessment = s.Substring(20).Trim();
                    }
                    else if (s.StartsWith("Computer name:"))
                    {
                        computer = s.Substring(14).Trim();
                    }
                    else if (s.StartsWith("IP address:"))
                    {
                        ip = s.Substring(11).Trim();
                    }

                    // As in the raw parser, the block below starts on the line after whichever of
                    // the three labels came last.
                    if (assessment != "" && computer != "" && ip != "")
                    {
                        mbsa.Computer = computer;
                        mbsa.Ip = ip;
                        mbsa.Assessment = assessment;

                        i++;
                        for (; i < parts.Length; i++)
                        {
                            string curLine = parts[i].Trim();
                            if (curLine.StartsWith("Issue:"))
                            {
                                try
                                {
                                    mbsa.Admin.Issue = curLine.Substring(7).Trim();
                                    mbsa.Admin.Score = parts[i + 1].Trim().Substring(7).Trim();
                                    mbsa.Admin.Result = parts[i + 2].Trim().Substring(8).Trim();
                                    i += 2;

                                    while (i < parts.Length)
                                    {
                                        string curAdminLine = parts[i].Trim();
                                        if (!curAdminLine.StartsWith("|") || curAdminLine.ToLower().Contains("weak password"))
                                        {
                                            //ignore this line
                                        }
                                        else
                                        {
                                            string[] bits = curAdminLine.Split(new char[] { '|' });
                                            if (bits.Length == 6)
                                            {
                                                MbsaAccount account = new MbsaAccount();
                                                account.User = bits[1].Trim();
                                                account.WeakPassword = bits[2].Trim();
                                                account.LockedOut = bits[3].Trim();
                                                account.Disabled = bits[4].Trim();
                                                mbsa.Admin.AccountList.Add(account);
                                            }
                                        }
                                        i++;
                                    } // end of acounts parsing loop
                                    // Stops after the first issue's account table; the break that
                                    // follows ends the header scan as well.
                                    break;
                                }
                                catch { }
                            }
                        }
                        break;
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Reads the headers into mbsa, storing the assessment as AssessmentUpdates, and then
        /// collects the issues that follow the 'Security Updates Scan Results' line. Scores and
        /// results are reworded, and IssueList is finally sorted with MbsaIssueComparerByIssue.
        /// That sort also orders any issues the raw parser added to the same object earlier.
        /// </summary>
        public static void ParseMbsaUpdatesOutput(ref Msba mbsa, string text, ref bool haveMbsaPatches)
        {
            try
            {
                if (mbsa == null)
                    mbsa = new Msba();
                string assessment = "";
                string computer = "";
                string ip = "";
                string[] parts = text.Split(new char[] { '\n' });
                for (int i = 0; i < parts.Length; i++)
                {
                    string s = parts[i].Trim();
                    if (s.StartsWith("Security assessment:"))
                    {
                        assessment = s.Substring(20).Trim();
                    }
                    else if (s.StartsWith("Computer name:"))
                    {
                        computer = s.Substring(14).Trim();
                    }
                    else if (s.StartsWith("IP address:"))
                    {
                        ip = s.Substring(11).Trim();
                    }

                    if (assessment != "" && computer != "" && ip != "")
                    {
                        mbsa.Computer = computer;
                        mbsa.Ip = ip;
                        mbsa.AssessmentUpdates = assessment;
                        bool startZone = false;

                        i++;
                        while (i < parts.Length)
                        {
                            string curLine = parts[i].Trim();
                            if (!startZone && curLine.StartsWith("Security Updates Scan Results"))
                            {
                                startZone = true;
                            }
                            else if (startZone && curLine.StartsWith("Issue:"))
                            {
                                try
                                {
                                    MbsaIssue issue = new MbsaIssue();
                                    issue.Issue = curLine.Substring(7).Trim();                                    
                                    // 'Check failed' and 'Check passed' are shortened to 'Failed'
                                    // and 'Passed'.
                                    issue.Score = parts[i + 1].Trim().Substring(7).Trim().Replace("Check failed", "Failed").Replace("Check passed", "Passed");
                                    issue.Result = parts[i + 2].Trim().Substring(8).Trim();
                                    issue.Result = issue.Result.Replace("minmum", "minimum");
                                    // Fills empty version slots in the result text. Example:
                                    // 'Installed is and required is .' becomes 'Installed is N/A
                                    // and required is N/A.'
                                    issue.Result = issue.Result.Replace("is and", "is N/A and");
                                    issue.Result = issue.Result.Replace("is .", "is N/A.");
                                    mbsa.IssueList.Add(issue);
                                    haveMbsaPatches = true;
                                }
                                catch { }
                                // Together with the i++ below, this skips past the score and
                                // result lines of the issue just read.
                                i += 2;
                            }

                            i++;
                        } // end of main while loop 
                        break;
                    }
                }

                MbsaIssueComparerByIssue c = new MbsaIssueComparerByIssue();
                mbsa.IssueList.Sort(c);
            }
            catch { } 
       }


        /// <summary>
        /// Adds to assessment.DhcpServers without replacing it, so several dhcpServers sections
        /// accumulate.
        /// </summary>
        public static void ProcessDhcpServers(XmlNode parentNode, NetworkAssessmentModel assessment)
        {
            foreach (XmlNode child in parentNode.ChildNodes)
            {
                if (child.Name == "dhcpserver")
                    ProcessDhcpServer(child, assessment);
            }
        }

        /// <summary>
        /// Builds one Dhcp server with its name, ip and event log entries, keeping every Event
        /// field as text. Only entry children of eventlogentries are read, and the server is added
        /// only when its parse completes.
        /// </summary>
        public static void ProcessDhcpServer(XmlNode baseNode, NetworkAssessmentModel assessment)
        {
            try
            {
                if (baseNode == null)
                    return;

                Dhcp server = new Dhcp();
                server.EventlogEntries = new List<Event>();
                foreach (XmlNode node in baseNode.ChildNodes)
                {
                    if (node.Name == "name")
                    {
                        server.Name = node.InnerText;
                    }
                    else if (node.Name == "ip")
                    {
                        server.Ip = node.InnerText;
                    }
                    else if (node.Name == "eventlogentries")
                    {
                        foreach (XmlNode entryNode in node.ChildNodes)
                        {
                            if (entryNode.Name != "entry")
                                continue;

                            Event entry = new Event();
                            foreach (XmlNode entryElementNode in entryNode.ChildNodes)
                            {
                                if (entryElementNode.Name == "type")
                                {
                                    entry.Type = entryElementNode.InnerText;
                                }
                                else if (entryElementNode.Name == "date")
                                {
                                    entry.Date = entryElementNode.InnerText;
                                }
                                else if (entryElementNode.Name == "time")
                                {
                                    entry.Time = entryElementNode.InnerText;
                                }
                                else if (entryElementNode.Name == "source")
                                {
                                    entry.Source = entryElementNode.InnerText;
                                }
                                else if (entryElementNode.Name == "eventid")
                                {
                                    entry.Eventid = entryElementNode.InnerText;
                                }
                                else if (entryElementNode.Name == "message")
                                {
                                    entry.Message = entryElementNode.InnerText;
                                }
                                else if (entryElementNode.Name == "count")
                                {
                                    entry.Count = entryElementNode.InnerText;
                                }
                            }
                            server.EventlogEntries.Add(entry);
                        }
                    }
                }
                assessment.DhcpServers.Add(server);
            }
            catch { }
        }

        /// <summary>
        /// Map app to any computer that has it installed
        /// </summary>

        public static void MapAppProductsForComputers(NetworkAssessmentModel data)
        {
            // Application rules come only from detectbyapp.txt in the working directory, as three
            // tab-separated fields: product codes, an application name or regex, and a product
            // name. Only domain computers are checked, not scan-record computers. A product name
            // of '<displayname>' is replaced by the matched application's name, and the variable
            // keeps that value for later matches of the same rule.
            string localFile = "detectbyapp.txt";

            if (!System.IO.File.Exists(localFile))
                return;

            string[] lines = System.IO.File.ReadAllLines(localFile);
            foreach (string l in lines)
            {
                string line = l.Trim();
                string[] parts = l.Trim().Split(new char[] { '\t' });
                if (parts.Length != 3)
                    continue;
                string productCodes = parts[0].Trim();
                string appName = parts[1].Trim();
                string productName = parts[2].Trim();
                Regex rg = null;
                try
                {
                    if (appName != "")
                        rg = new Regex(appName, RegexOptions.IgnoreCase);


                    foreach (Domain d in data.Domains)
                    {
                        foreach (Computer c in d.Computers)
                        {
                            foreach (Application a in c.Applications)
                            {
                                bool match = false;
                                // An exact, case-insensitive name match is tried first; the regex
                                // runs only when that fails.
                                if (a.Name.ToLower() == appName.ToLower())
                                    match = true;

                                if (!match)
                                {
                                    Match m = rg.Match(a.Name);
                                    if (m.Success)
                                        match = true;
                                }
                                if (match)
                                {
                                    if (productName.ToLower() == "<displayname>")
                                        productName = a.Name;
                                    // Applications are always recorded as running, since they have
                                    // no started state.
                                    AddAppProduct(c, productCodes, productName, true);
                                }
                            }
                        }
                    }
                }
                catch (Exception e) { Console.WriteLine(e.ToString()); }
            }
        }

        /// <summary>
        /// Replaces GroupPolicies and parses each grouppolicy child.
        /// </summary>
        public static void ProcessGroupPolicies(XmlNode domainNode, Domain d)
        {
            d.GroupPolicies = new List<GroupPolicy>();
            foreach (XmlNode node in domainNode.ChildNodes)
            {
                if (node.Name == "grouppolicy")
                    ProcessGroupPolicy(node, d);
            }
        }

        /// <summary>
        /// Unlike policies listed inside an Ou, these carry a guid, which DoCommonDomainTasks
        /// matches against each Ou's GpLink text.
        /// </summary>
        public static void ProcessGroupPolicy(XmlNode baseNode, Domain d)
        {
            try
            {
                if (baseNode == null)
               return;

            GroupPolicy gp = new GroupPolicy();
            foreach (XmlNode node in baseNode.ChildNodes)
            {
                if (node.Name == "displayname")
                {
                    gp.DisplayName = node.InnerText;
                }
                else if (node.Name == "adspath")
                {
                    gp.Adspath = node.InnerText;
                }
                else if (node.Name == "whencreated")
                {
                    gp.WhenCreated = node.InnerText;
                }
                else if (node.Name == "gpcfilesyspath")
                {
                    gp.GpcFilesysPath = node.InnerText;
                }
                else if (node.Name == "enabled")
                {
                    gp.Enabled = node.InnerText;
                }
                else if (node.Name == "guid")
                {
                    gp.Guid = node.InnerText;
                }
            }
            d.GroupPolicies.Add(gp);
            }
            catch { }
        }

        /// <summary>
        /// Splits memberof text into entries at ', ' boundaries. For each entry it adds the result
        /// of Utility.GetStringBetween(entry, '=', ','), trimmed and lower-cased, to u.GroupList,
        /// skipping duplicates. Commas without a following space stay inside an entry, so the parts
        /// of one distinguished name stay together.
        /// </summary>
        public static void BuildUserGroupList(User u, string text)
        {
            string t2 = text.Replace(", ", ";");
            string[] userMemberOfs = t2.Split(new char[] { ';' });
            foreach (string entry in userMemberOfs)
            {
                string group = Utility.GetStringBetween(entry, "=", ",");
                group = group.Trim().ToLower();
                if (!u.GroupList.Contains(group))
                    u.GroupList.Add(group);
            }
        }

        /// <summary>
        /// Sorts each domain's groups with GroupNameComparer and its users with
        /// UserDisplayNameComparer. A failure in any domain stops sorting for the domains after it.
        /// </summary>
        public static void SortGroupsAndUsers(NetworkAssessmentModel data)
        {
            try
            {
                foreach (Domain d in data.Domains)
                {
                    GroupNameComparer gc = new GroupNameComparer();
                    d.Groups.Sort(gc);

                    UserDisplayNameComparer uc = new UserDisplayNameComparer();
                    d.Users.Sort(uc);
                }
            }
            catch { }
        }

        /// <summary>
        /// Completes each user's GroupList in two ways. It adds the primary group, found by
        /// matching PrimaryGroupId to the last '-' part of a group's ObjectSid. It also adds every
        /// group whose member list has a user with the same display name, ignoring case. Example:
        /// ObjectSid 'S-1-5-21-1-2-3-1105' is keyed '1105', so users with PrimaryGroupId '1105' get
        /// that group's lower-cased name.
        /// </summary>
        public static void SetGroupsForUser(NetworkAssessmentModel data)
        {
            foreach (Domain d in data.Domains)
            {
                Dictionary<string, string> groupLookup = new Dictionary<string, string>();

                foreach (Group g in d.Groups)
                {
                    try
                    {
                        // Groups whose ObjectSid is empty, which ProcessGroup sets as the start
                        // value, are left out of the lookup.
                        if (g.ObjectSid.Length < 1)
                            continue;

                        string[] parts = g.ObjectSid.Split(new char[] { '-' });
                        // A repeated last part makes Add throw, and the catch keeps the first
                        // group for that key.
                        groupLookup.Add(parts[parts.Length - 1], g.Name.ToLower());
                    }
                    catch { }
                }

                foreach (User u in d.Users)
                {
                    if (u.PrimaryGroupId != "")
                    {
                        if (groupLookup.ContainsKey(u.PrimaryGroupId))
                        {
                            string groupName = groupLookup[u.PrimaryGroupId];
                            if (!u.GroupList.Contains(groupName))
                                u.GroupList.Add(groupName);
                        }
                    }

                    foreach (Group g in d.Groups)
                    {
                        foreach (User gUser in g.Members)
                        {
                            try
                            {
                                // Members created by ProcessGroup carry only a display name, so
                                // matching is by display name; users who share a display name all
                                // receive the group.
                                if (gUser.DisplayName.ToLower() == u.DisplayName.ToLower())
                                {
                                    string groupName = g.Name.ToLower();
                                    if (!u.GroupList.Contains(groupName))
                                        u.GroupList.Add(groupName);
                                }
                            }
                            catch { }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Shared map from a lower-cased DNS name to the first Computer that listed it.
        /// ParseXmlDocument clears it, ParseComputerNode fills it, and SetNonAD reads it to link
        /// scan records. Being static, it is a single map for the whole process.
        /// </summary>
        static Dictionary<string, Computer> dnsToComputerMapping = new Dictionary<string, Computer>();

        /// <summary>
        /// Translates known internal DirectX version strings to release labels. The 9.0 releases
        /// are accepted in both the two-digit and four-digit minor forms. Any other string is
        /// returned unchanged.
        /// </summary>
        public static string DirectXVersionLookup(string internalVersion)
        {
            string rVal = "";
            if (internalVersion == "4.02.0095")
            {
                rVal = "1.0";
            }
            else if (internalVersion == "4.03.00.1096")
            {
                rVal = "2.0";
            }
            else if (internalVersion == "4.04.0068")
            {
                rVal = "3.0";
            }
            else if (internalVersion == "4.04.0069")
            {
                rVal = "3.0";
            }
            else if (internalVersion == "4.05.00.0155")
            {
                rVal = "5.0";
            }
            else if (internalVersion == "4.05.01.1721")
            {
                rVal = "5.0";
            }
            else if (internalVersion == "4.05.01.1998")
            {
                rVal = "5.0";
            }
            else if (internalVersion == "4.06.02.0436")
            {
                rVal = "6.0";
            }
            else if (internalVersion == "4.07.00.0700")
            {
                rVal = "7.0";
            }
            else if (internalVersion == "4.07.00.0716")
            {
                rVal = "7.0a";
            }
            else if (internalVersion == "4.08.00.0400")
            {
                rVal = "8.0";
            }
            else if (internalVersion == "4.08.01.0881")
            {
                rVal = "8.1";
            }
            else if (internalVersion == "4.08.01.0810")
            {
                rVal = "8.1";
            }
            else if (internalVersion == "4.09.0000.0900")
            {
                rVal = "9.0";
            }
            else if (internalVersion == "4.09.00.0900")
            {
                rVal = "9.0";
            }
            else if (internalVersion == "4.09.0000.0901")
            {
                rVal = "9.0a";
            }
            else if (internalVersion == "4.09.00.0901")
            {
                rVal = "9.0a";
            }
            else if (internalVersion == "4.09.0000.0902")
            {
                rVal = "9.0b";
            }
            else if (internalVersion == "4.09.00.0902")
            {
                rVal = "9.0b";
            }
            else if (internalVersion == "4.09.00.0904")
            {
                rVal = "9.0c";
            }
            else if (internalVersion == "4.09.0000.0904")
            {
                rVal = "9.0c";
            }
            else
                return internalVersion;
            return rVal;
        }

        /// <summary>
        /// Replaces passwordSettings and turns every child into a PasswordSetting, whatever its
        /// name. appliesto is split on ';' and de-duplicated, so an empty piece, such as one after
        /// a trailing ';', is added once as ''.
        /// </summary>
        public static void ProcessPasswordSettings(XmlNode domainNode, Domain d)
        {
            d.passwordSettings = new List<PasswordSetting>();
            foreach (XmlNode passwordNode in domainNode.ChildNodes)
            {
                PasswordSetting ps = new PasswordSetting();
                foreach (XmlNode child in passwordNode.ChildNodes)
                {
                    if (child.Name == "name")
                    {
                        ps.name = child.InnerText;
                    }
                    else if (child.Name == "distinguishedname")
                    {
                        ps.distinguishedname = child.InnerText;
                    }
                    else if (child.Name == "maximumpasswordage")
                    {
                        ps.maximumpasswordage = child.InnerText;
                    }
                    else if (child.Name == "appliesto")
                    {
                         string appliesTo = child.InnerText;
                         string[] appliesToList= appliesTo.Split(new char[] { ';' });
                         foreach (string v in appliesToList)
                         {
                             if (!ps.appliesTo.Contains(v))
                                 ps.appliesTo.Add(v);
                         }
                    }
                }
                d.passwordSettings.Add(ps);
            }
        }

        /// <summary>
        /// Sets applianceRun only when an applianceRun child reads 'true' in any case; otherwise
        /// the flag is left as it was.
        /// </summary>
        public static void ProcessRanAs(XmlNode parentNode, NetworkAssessmentModel assessment)
        {
            foreach (XmlNode node in parentNode.ChildNodes)
            {
                if (node.Name == "applianceRun")
                {
                    if (node.InnerText.ToLower() == "true")
                        assessment.applianceRun = true;
                }
            }
        }

        /// <summary>
        /// Normalizes a user's logon and password timestamps. LastLogon and LastLogonTimestamp are
        /// parsed in the current culture, a year before 2000 counts as unset, and the later value
        /// is stored as text. When both are unset, LastLogin becomes '&lt;never&gt;'.
        /// </summary>
        public static void FixUserLastTimestamps(User u)
        {

            DateTime current;
            DateTime alt;

            current = new DateTime();
            alt = new DateTime();
            DateTime.TryParse(u.LastLogin, out current);
            DateTime.TryParse(u.LastLoginTimestamp, out alt);
            if (current.Year < 2000) current = new DateTime();
            if (alt.Year < 2000) alt = new DateTime();

            string lastLogin = "<never>";
            if (current > alt)
                lastLogin = current.ToString();
            else
                lastLogin = alt.ToString();
            // DateTime.MinValue text contains year '0001', which is how the case where both values
            // were unset is detected.
            if (lastLogin.Contains("0001"))
                u.LastLogin = "<never>";
            else
                u.LastLogin = lastLogin;

            current = new DateTime();
            DateTime.TryParse(u.PwdLastSet, out current);
            // A PwdLastSet that does not parse leaves MinValue, year 1, so it also becomes
            // '<never>'. A value that parses to 2000 or later keeps its original text.
            if (current.Year < 2000) 
                u.PwdLastSet = "<never>";
        }

        /// <summary>
        /// Handles computer elements that carry OS fields directly rather than inside
        /// OperatingSystem. When Utility.XPathExists finds InstallDate relative to the computer
        /// node, every Os field is overwritten with what Utility.GetXPathValue returns for the
        /// matching name, with '' as the default. Without InstallDate, nothing changes.
        /// </summary>
        public static void FixOsInfoIfNeeded(XmlNode parentNode, Computer c)
        {
            if (!Utility.XPathExists(parentNode, "InstallDate"))
                return;
            
            //Sometimes this node is empty - don't try and process the value
            string installDateVal = "";
            installDateVal = Utility.GetXPathValue(parentNode, "InstallDate", "");

            // An empty InstallDate skips only the date parse; the other Os fields below are still
            // overwritten.
            if (installDateVal != "")
            {
                try
                {
                    string[] installParts = installDateVal.Split(new char[] { '.' });
                    IFormatProvider formatProvider = CultureInfo.CurrentCulture;
                    string[] formatStrings = { "yyyyMMddHHmmss" };
                    if (installParts.Length > 0 && !string.IsNullOrEmpty(installParts[0]))
                    {
                        DateTime installDate = DateTime.ParseExact(installParts[0], formatStrings, Thread.CurrentThread.CurrentCulture, DateTimeStyles.AllowWhiteSpaces);
                        c.Os.InstallDate = installDate.ToString() ?? "";
                    }
                }
                catch { }
            }
            c.Os.Caption = OfficeApiUtil.CleanUpString(Utility.GetXPathValue(parentNode, "Caption", ""));
            c.Os.Dep = Utility.GetXPathValue(parentNode, "DEP", "");
            c.Os.Manufacturer = Utility.GetXPathValue(parentNode, "Manufacturer", "");
            c.Os.OsVersion = Utility.GetXPathValue(parentNode, "OsVersion", "");
            c.Os.SystemDir = Utility.GetXPathValue(parentNode, "SystemDir", "");
            c.Os.WindowsDir = Utility.GetXPathValue(parentNode, "WindowsDir", "");
            c.Os.VirtualMemory = Utility.GetXPathValue(parentNode, "VirtualMemory", "");
            c.Os.OsArchitecture = Utility.GetXPathValue(parentNode, "osarchitecture", "");
            c.Os.PaeEnabled = Utility.GetXPathValue(parentNode, "paeenabled", "");
            c.Os.DepAvailable = Utility.GetXPathValue(parentNode, "depavailable", "");
        }

        /// <summary>
        /// Orders domains by lower-cased name through a SortedDictionary. A domain whose name
        /// repeats an earlier one, ignoring case, is left out of the new list. An exception leaves
        /// the original list in place.
        /// </summary>
        public static void SortDomains(NetworkAssessmentModel data)
        {
            try
            {
                SortedDictionary<string, Domain> dList = new SortedDictionary<string, Domain>();

                foreach (Domain d in data.Domains)
                {
                    string key = d.Name.ToLower();
                    if(!dList.ContainsKey(key))
                        dList.Add(key, d);
                }

                List<Domain> sortedDomains = new List<Domain>();
                foreach (KeyValuePair<string, Domain> pair in dList)
                    sortedDomains.Add(pair.Value);
                data.Domains = sortedDomains;
            }
            catch { }
        }

        /// <summary>
        /// Decodes a space-separated list of hex octets into port numbers, 8 per octet. Within an
        /// octet the leftmost bit is the lowest port. For example, the bit string '10100000' for
        /// the first octet yields ports 3 then 1 as j counts down, and the final Reverse gives '1',
        /// '3'. Octets equal to '00' are skipped without conversion, and any failure returns the
        /// ports collected so far.
        /// </summary>
        public static List<string> GetLagPortList(string octs)
        {
            List<string> rValue = new List<string>();
            try
            {
                string[] parts = octs.Split(new char[] { ' ' });
                for (int octcount = 0; octcount < parts.Length; octcount++)
                {
                    if (parts[octcount] == "00")
                        continue;
                    string binary = Utility.HexToBinary(parts[octcount]);
                    // Padding to 8 characters keeps bit positions aligned when the converted octet
                    // has fewer digits.
                    binary = binary.PadLeft(8, '0');

                    for (int j = 7; j >= 0; j--)
                    {
                        if (binary[j] != '1')
                            continue;
                        // Example: in the second octet (octcount 1), j 0 gives 1 * 8 + 0 + 1 =
                        // port 9.
                        int portNumber = (octcount * 8) + j+1;
                        rValue.Add(portNumber.ToString() ?? "");
                    }

                }
                rValue.Reverse();
            }
            catch { }
            return rValue;
        }

        /// <summary>
        /// Parses with DateTime.Parse in the current culture, which ParseXmlDocument may have set
        /// from the document. Any failure, including null input, returns DateTime.Now.
        /// </summary>
        public static DateTime ParseDate(string dateStr)
        {
            try
            {
                try
                {
                    DateTime d = DateTime.Parse(dateStr);
                    return d;
                }
                catch { }
           }
            catch
            {
            }
            return DateTime.Now;
        }
    }
}
