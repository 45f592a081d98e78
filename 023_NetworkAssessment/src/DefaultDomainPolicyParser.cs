/*
 * Turns exported Group Policy reports into lists of report sections, each holding titled tables of
 * policy names and settings. ParseData reads the HTML report: it cuts out the security settings
 * part, splits it into blocks, converts each block to XML with SgmlReader and reads its tables
 * through the two GetTableFromHtml overloads. ParsedDfaultDomainPolicyXml and
 * ParseDefaultDcPolicySectionsXml read the XML report instead. The first pulls single values by
 * text search through AddPolicyValue; the second walks elements by tag name and relies on the
 * static userRightsMapping, which GetUserRightsMapping fills. All three public entry points fill
 * the caller's policyDomain only while it is still empty. They swallow exceptions and return
 * whatever sections were built before the failure.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using Sgml;

namespace NetworkAssessment
{
    /// <summary>
    /// The only shared state is userRightsMapping, so the methods can be called in any order;
    /// ParseDefaultDcPolicySectionsXml is the only reader of that map and fills it itself before
    /// use.
    /// </summary>
    internal static class DefaultDomainPolicyParser
    {
        /// <summary>
        /// Maps privilege constant names to display names; it stays null until GetUserRightsMapping
        /// runs and, being static, is shared by every call.
        /// </summary>
        private static Dictionary<string, string> userRightsMapping = null;

        /// <summary>
        /// Reads the HTML report and keeps the sections in block order. A section is added as soon
        /// as its title is found, so a block that yields no table still gives a section with an
        /// empty tableList.
        /// </summary>
        public static List<SecurityReportTableSection> ParseData(string data, ref string policyDomain)
        {
            List<SecurityReportTableSection> sectionList = new List<SecurityReportTableSection>();
            try
            {
                // Only an empty policyDomain is filled, so a value set by an earlier call is kept;
                // an empty lookup result leaves it unchanged.
                if (policyDomain == "")
                {
                    string tempPolicyDomain = Utility.GetStringBetween(data, "Domain</td><td>", "<");
                    if (tempPolicyDomain != "")
                        policyDomain = tempPolicyDomain;
                }

                string removeBefore = "";

                string dcString = Utility.GetStringBetween(data, "Security Settings", "class=\"he1\"");

                string defaultDomainString = Utility.GetStringBetween(data, "Security Settings", "User Configuration");
                // Both candidates start at "Security Settings" but stop at different markers, so
                // keeping the shorter non-empty one stops at whichever marker comes first. If both
                // are empty, the single empty block produces no section.
                if (string.IsNullOrEmpty(dcString))
                    removeBefore = defaultDomainString;
                else if (string.IsNullOrEmpty(defaultDomainString))
                    removeBefore = dcString;
                else if (dcString.Length < defaultDomainString.Length)
                    removeBefore = dcString;
                else
                    removeBefore = defaultDomainString;

                // Each he3 div starts one block; the text before the first marker becomes block
                // zero and only counts if it holds its own sectionTitle span.
                string[] sections = removeBefore.Split(new string[] { "<div class=\"he3\">" }, StringSplitOptions.None);
                foreach (string item in sections)
                {
                    bool isAccountPoliciaSection = false;

                    // A blank or unparsable block gives an XDocument with a null Root, for which
                    // the lookup below returns an empty list, so the block is skipped.
                    XDocument xdoc = GetXmlFromHtml(item);
                    IEnumerable<XElement> sectionTitleList = GetXDescendentsWithNameAndAttribute(xdoc.Root, "span", "class", "sectionTitle");
                    if (sectionTitleList.Count() > 0)
                    {
                        // The block counts only when the first matching span has the class as its
                        // first attribute; a span with another attribute ahead of it is ignored.
                        if (sectionTitleList.ElementAt(0).FirstAttribute.Value == "sectionTitle")
                        {
                            isAccountPoliciaSection = true;
                        }
                    }
                    if (!isAccountPoliciaSection)
                    {
                        continue;
                    }

                    // Value joins all text inside the span, including text in nested elements; a
                    // title with no text skips the block.
                    string sectionName = sectionTitleList.ElementAt(0).Value;
                    if (sectionName == "")
                    {
                        continue;
                    }

                    SecurityReportTableSection newSection = new SecurityReportTableSection();
                    newSection.sectionName = sectionName;
                    sectionList.Add(newSection);

                    // Blocks with he4h sub-headings are read one sub-heading at a time through the
                    // XML tree; other blocks fall back to string-based parsing of the raw block
                    // text.
                    if (item.Contains("\"he4h\">"))
                    {
                        IEnumerable<XElement> divList = GetXDescendentsWithNameAndAttribute(xdoc.Root, "div", "class", "he4h");
                        foreach (XElement div in divList)
                        {

                            // The table is expected inside the element right after the he4h div;
                            // if the div has no following sibling, ElementAt(0) throws and the
                            // outer catch ends the whole parse with the sections collected so far.
                            IEnumerable<XElement> tableList = div.ElementsAfterSelf().ElementAt(0).Descendants("table");
                            bool isTable = tableList.Count() > 0;
                            if (isTable)
                            {
                                // The first sectionTitle span inside the div names the table; when
                                // it is missing or empty, tableName is not set here.
                                IEnumerable<XElement> tableSectionTitleList = GetXDescendentsWithNameAndAttribute(div, "span", "class", "sectionTitle");
                                string tableSectionTitle = "";
                                if (tableSectionTitleList.Count() > 0)
                                {
                                    tableSectionTitle = tableSectionTitleList.ElementAt(0).Value;
                                }
                                // Only the first candidate that has both rows and header cells is
                                // kept per sub-heading; the break skips any later or nested tables
                                // under the same heading.
                                foreach (XElement table in tableList)
                                {
                                    SecurityReportTable newReportTable = GetTableFromHtml(table);
                                    if (newReportTable != null)
                                    {
                                        if (tableSectionTitle != "")
                                            newReportTable.tableName = tableSectionTitle;
                                        newSection.tableList.Add(newReportTable);
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        if (item.Contains("<table"))
                        {
                            // The string overload needs a literal "<tr>" in the block, so rows
                            // whose tags carry attributes are not found by this path.
                            SecurityReportTable newReportTable = GetTableFromHtml(item);
                            if (newReportTable != null)
                                newSection.tableList.Add(newReportTable);
                        }
                    }
                }
            }
            catch (Exception)
            {
            }

            return sectionList;
        }

        /// <summary>
        /// Converts an HTML fragment to XML. SgmlReader with the HTML DTD closes and nests the
        /// tags, lower-cases element names so lookups such as "tr" and "th" match, and keeps
        /// whitespace. Blank input or any failure returns an empty XDocument whose Root is null,
        /// rather than throwing.
        /// </summary>
        private static XDocument GetXmlFromHtml(string html)
        {
            XDocument xdoc = new XDocument();
            try
            {
                if (!string.IsNullOrWhiteSpace(html))
                {
                    XmlDocument doc = new XmlDocument();

                    // SgmlReader reads from a TextReader, so the text is turned into UTF-8 bytes
                    // and read back through a StreamReader over a read-only MemoryStream.
                    byte[] buffer = ASCIIEncoding.UTF8.GetBytes(html);
                    MemoryStream ms = new MemoryStream(buffer, false);
                    StreamReader reader = new StreamReader(ms);


                    SgmlReader sgmlReader = new SgmlReader();

                    sgmlReader.DocType = "HTML";
                    sgmlReader.WhitespaceHandling = WhitespaceHandling.All;
                    sgmlReader.CaseFolding = CaseFolding.ToLower;
                    sgmlReader.InputStream = reader;
                    doc.PreserveWhitespace = true;
                    // With a null resolver, loading does not fetch any external resource the
                    // document refers to.
                    doc.XmlResolver = null;

                    doc.Load(sgmlReader);

                    // The XmlDocument result is parsed again as LINQ to XML so that callers can
                    // query it with Descendants and Attribute; the line info and base URI options
                    // only annotate the nodes.
                    string docStr = doc.OuterXml;
                    if (!string.IsNullOrEmpty(docStr))
                    {
                        xdoc = XDocument.Parse(docStr, LoadOptions.PreserveWhitespace | LoadOptions.SetBaseUri | LoadOptions.SetLineInfo);
                    }
                }
            }

            catch (Exception)
            {
            }
            return xdoc;
        }

        /// <summary>
        /// Returns each descendant with the given tag whose attribute equals the value exactly,
        /// with case counting. A missing attribute casts to null and never matches. A null element
        /// gives an empty list, not null, so callers can call Count() directly.
        /// </summary>
        private static IEnumerable<XElement> GetXDescendentsWithNameAndAttribute(XElement xdoc, string name, string attribute, string attributeValue)
        {
            List<XElement> xlist = new List<XElement>();
            if (xdoc != null)
            {
                xlist = xdoc.Descendants(name)
                    .Where(d => (string)d.Attribute(attribute) == attributeValue).ToList();
            }
            return xlist;
        }

        /// <summary>
        /// String-based table reader. It returns null when the text has no literal "&lt;tr&gt;",
        /// ignores everything after the first "&lt;/table&gt;", and otherwise returns a table even
        /// if no row matches. Line breaks are removed first so that tag pairs such as
        /// "&lt;tr&gt;&lt;td&gt;" still match when they were split across lines.
        /// </summary>
        public static SecurityReportTable GetTableFromHtml(string html)
        {
            if (!html.Contains("<tr>"))
                return null;

            SecurityReportTable securityReportTable = new SecurityReportTable();

            try
            {

                html = html.Replace("\r", string.Empty);
                html = html.Replace("\n", string.Empty);
                html = Utility.GetStringBefore(html, "</table>");
                // Removing scope="col" lets header cells written as <th scope="col"> match the
                // plain "<th>" patterns below.
                string headingData = html.Replace(" scope=\"col\"", string.Empty).Trim();
                headingData = Utility.GetStringBetween(headingData, "<tr><th>", "</th></tr>");

                if (headingData != "")
                {
                    try
                    {
                        string heading = headingData.Replace("<th>", string.Empty);
                        // Empty entries are dropped, so a blank header cell disappears and the
                        // headings after it shift left by one.
                        string[] headingColumns = heading.Split(new string[] { "</th>" }, StringSplitOptions.RemoveEmptyEntries);

                        List<string> headings = new List<string>();
                        foreach (string column in headingColumns)
                            headings.Add(FixEncodedHtmlCharacheters(column).Trim());
                        securityReportTable.tableHeadings = headings;
                    }
                    catch { }
                }

                // Splice the table data, with the table coming header as the first element in rows[]
                string[] rows = html.Split(new string[] { "<tr><td>" }, StringSplitOptions.None);
                // Pieces without "</td></tr>", such as the text before the first data row, are
                // skipped.
                foreach (string row in rows)
                {
                    try
                    {
                        if (!row.Contains("</td></tr>"))
                        {
                            continue;
                        }

                        string rowStr = Utility.GetStringBefore(row, "</tr>");

                        rowStr = rowStr.Replace("<td>", string.Empty);
                        // For the piece "A</td><td></td><td>B</td></tr>", cutting at "</tr>" and
                        // deleting "<td>" gives "A</td></td>B</td>", which splits into A and B.
                        // Empty cells are dropped, so a row can have fewer columns than there are
                        // headings.
                        string[] columns = rowStr.Split(new string[] { "</td>" }, StringSplitOptions.RemoveEmptyEntries);

                        List<string> tempList = new List<string>();
                        foreach (string column in columns)
                            tempList.Add(FixEncodedHtmlCharacheters(column).Trim());

                        securityReportTable.tableRows.Add(tempList);
                    }
                    catch { }
                }
            }
            catch
            {

            }

            return securityReportTable;
        }

        /// <summary>
        /// Tree-based table reader for blocks already converted to XML. It returns null when there
        /// is no tr or no th anywhere beneath the element, so a caller looping over candidate
        /// tables skips tables without headers.
        /// </summary>
        public static SecurityReportTable GetTableFromHtml(XElement xHtml)
        {
            bool isTable = xHtml.Descendants("tr").Count() > 0;

            if (!isTable)
                return null;

            SecurityReportTable securityReportTable = new SecurityReportTable();
            try
            {
                bool isHeading = xHtml.Descendants("th").Count() > 0;

                if (!isHeading)
                    return null;

                try
                {
                    // Headings take every th beneath the element in document order, including th
                    // cells in later rows or in nested tables.
                    List<string> headingColumns = xHtml.Descendants("th").Select(d => d.Value).ToList();

                    List<string> headings = new List<string>();
                    foreach (string column in headingColumns)
                        headings.Add(FixEncodedHtmlCharacheters(column).Trim());
                    securityReportTable.tableHeadings = headings;
                }
                catch { }


                IEnumerable<XElement> tableRows = xHtml.Descendants("tr");

                foreach (XElement row in tableRows)
                {
                    try
                    {
                        // A row holding any th, including the header row, is left out of the data
                        // rows.
                        bool isTableHeading = row.Descendants("th").Count() > 0;

                        if (isTableHeading)
                        {
                            continue;
                        }

                        // Value flattens each cell's nested markup to its text, so a link or span
                        // inside a cell keeps only its text.
                        List<string> columns = row.Descendants("td").Select(d => d.Value).ToList();

                        List<string> tempList = new List<string>();
                        foreach (string column in columns)
                            tempList.Add(FixEncodedHtmlCharacheters(column).Trim());

                        securityReportTable.tableRows.Add(tempList);
                    }
                    catch { }
                }
            }
            catch
            {

            }

            return securityReportTable;
        }

        /// <summary>
        /// Decodes only &amp;gt; and &amp;lt;; other entities such as &amp;amp; stay encoded. A
        /// null input makes Replace throw, the catch absorbs it, and null is returned.
        /// </summary>
        public static string FixEncodedHtmlCharacheters(string val)
        {
            string fixedVal = val;
            try
            {
                fixedVal = fixedVal.Replace("&gt;", ">");
                fixedVal = fixedVal.Replace("&lt;", "<");
            }
            catch
            {

            }

            return fixedVal;
        }

        /// <summary>
        /// Reads the XML form of the default domain policy. The domain name may be taken first, but
        /// nothing else is parsed unless the text contains "ClearTextPassword". Each group of
        /// settings becomes a section only when at least one of its values is found.
        /// </summary>
        public static List<SecurityReportTableSection> ParsedDfaultDomainPolicyXml(string xml, ref string policyDomain)
        {
            List<SecurityReportTableSection> sectionList = new List<SecurityReportTableSection>();
            try
            {

                if (xml != "")
                    if (policyDomain == "")
                    {
                        // For input like <Domain xmlns="...">example.local</Domain>, the text
                        // between the markers is xmlns="...">example.local, and the part after ">"
                        // is example.local.
                        string tempPolicyDomain = Utility.GetStringBetween(xml, "<Domain ", "</Domain>");
                        tempPolicyDomain = Utility.GetStringAfter(tempPolicyDomain, ">");

                        if (tempPolicyDomain != "")
                            policyDomain = tempPolicyDomain;
                    }

                if (!xml.Contains("ClearTextPassword"))
                {
                    return sectionList;
                }

                // Introduce Computer policy parsing
                string data = Utility.GetStringAfter(xml, "<Computer>");
                // Account and security option lookups below search only this ExtensionData block
                // taken after <Computer>, not the whole report.
                data = Utility.GetStringBetween(data, "<ExtensionData>", "</ExtensionData>").Trim();

                // Account Policies
                {
                    // Rows follow the fixed order of the calls below, and a setting missing from
                    // the data adds no row.
                    SecurityReportTableSection accountPolicies = new SecurityReportTableSection() { sectionName = "Account Policies/Password Policy" };
                    SecurityReportTable passwordPolicy = new SecurityReportTable();
                    passwordPolicy.tableHeadings.Add("Policy");
                    passwordPolicy.tableHeadings.Add("Setting");

                    // zeroIsDisabled is false in this group, so a zero value keeps its unit: a
                    // maximum password age of 0 reads as "0 days".
                    AddPolicyValue(data, passwordPolicy, "PasswordHistorySize", "Enforce password history", " passwords remembered", false);
                    AddPolicyValue(data, passwordPolicy, "MaximumPasswordAge", "Maximum password age", " days", false);
                    AddPolicyValue(data, passwordPolicy, "MinimumPasswordAge", "Minimum password age", " days", false);
                    AddPolicyValue(data, passwordPolicy, "MinimumPasswordLength", "Minimum password length", " characters", false);
                    AddPolicyValue(data, passwordPolicy, "PasswordComplexity", "Password must meet complexity requirements", "", false);
                    AddPolicyValue(data, passwordPolicy, "ClearTextPassword", "Store passwords using reversible encryption", "", false);

                    if (passwordPolicy.tableRows.Count > 0)
                    {
                        accountPolicies.tableList.Add(passwordPolicy);
                        sectionList.Add(accountPolicies);
                    }
                }


                {
                    SecurityReportTableSection accountPolicies = new SecurityReportTableSection() { sectionName = "Account Policies/Account Lockout Policy" };
                    SecurityReportTable lockoutPolicy = new SecurityReportTable();
                    lockoutPolicy.tableHeadings.Add("Policy");
                    lockoutPolicy.tableHeadings.Add("Setting");

                    // zeroIsDisabled is true here, so a lockout threshold of 0 shows as Disabled
                    // instead of "0 invalid logon attempts".
                    AddPolicyValue(data, lockoutPolicy, "LockoutDuration", "Account lockout duration", " minutes", true);
                    AddPolicyValue(data, lockoutPolicy, "LockoutBadCount", "Account lockout threshold", " invalid logon attempts", true);
                    AddPolicyValue(data, lockoutPolicy, "ResetLockoutCount", "Reset account lockout counter after", " minutes", true);

                    if (lockoutPolicy.tableRows.Count > 0)
                    {
                        accountPolicies.tableList.Add(lockoutPolicy);
                        sectionList.Add(accountPolicies);
                    }
                }


                {
                    SecurityReportTableSection accountPolicies = new SecurityReportTableSection() { sectionName = "Account Policies/Kerberos Policy" };
                    SecurityReportTable kerberosPolicy = new SecurityReportTable();
                    kerberosPolicy.tableHeadings.Add("Policy");
                    kerberosPolicy.tableHeadings.Add("Setting");

                    // TicketValidateClient has empty wording, so true or false become Enabled or
                    // Disabled and any other value is shown as found.
                    AddPolicyValue(data, kerberosPolicy, "TicketValidateClient", "Enforce user logon restrictions", "", false);
                    AddPolicyValue(data, kerberosPolicy, "MaxServiceAge", "Maximum lifetime for service ticket", " minutes", false);
                    AddPolicyValue(data, kerberosPolicy, "MaxTicketAge", "Maximum lifetime for user ticket", " hours", false);
                    AddPolicyValue(data, kerberosPolicy, "MaxRenewAge", "Maximum lifetime for user ticket renewal", " days", false);
                    AddPolicyValue(data, kerberosPolicy, "MaxClockSkew", "Maximum tolerance for computer clock synchronization", " minutes", false);

                    if (kerberosPolicy.tableRows.Count > 0)
                    {
                        accountPolicies.tableList.Add(kerberosPolicy);
                        sectionList.Add(accountPolicies);
                    }
                }

                // Local Policies

                {
                    SecurityReportTableSection securityOptions = new SecurityReportTableSection() { sectionName = "Local Policies/Security Options" };
                    SecurityReportTable securityOptionsNetwork = new SecurityReportTable();
                    securityOptionsNetwork.tableName = "Network Access";
                    securityOptionsNetwork.tableHeadings.Add("Policy");
                    securityOptionsNetwork.tableHeadings.Add("Setting");

                    // A value of 0 shows as Disabled; this table is added only if its single row
                    // was found.
                    AddPolicyValue(data, securityOptionsNetwork, "LSAAnonymousNameLookup", "Network Access: Allow anonymous SID/Name translation", "", true);

                    if (securityOptionsNetwork.tableRows.Count > 0)
                    {
                        securityOptions.tableList.Add(securityOptionsNetwork);
                    }

                    SecurityReportTable securityOptionsNetworkSecurity = new SecurityReportTable();
                    securityOptionsNetworkSecurity.tableName = "Network Security";
                    securityOptionsNetworkSecurity.tableHeadings.Add("Policy");
                    securityOptionsNetworkSecurity.tableHeadings.Add("Setting");

                    // This tag is the full policy text rather than a short element name, so the
                    // lookup starts wherever that phrase first appears in the data.
                    AddPolicyValue(data, securityOptionsNetworkSecurity, "Network security: Do not store LAN Manager hash value on next password change", "Network security: Do not store LAN Manager hash value on next password change", "", true);
                    AddPolicyValue(data, securityOptionsNetworkSecurity, "ForceLogoffWhenHourExpire", "Network security: Force logoff when logon hours expire", "", true);

                    if (securityOptionsNetworkSecurity.tableRows.Count > 0)
                    {
                        securityOptions.tableList.Add(securityOptionsNetworkSecurity);
                    }

                    // The section is added when either sub-table has rows; a sub-table without
                    // rows is left out.
                    if (securityOptions.tableList.Count > 0)
                    {
                        sectionList.Add(securityOptions);
                    }
                }

                // Public Key Policies
                data = Utility.GetStringAfter(xml, "EFSRecoveryAgent>").Trim();

                // The certificate is read from the whole report again, not from the computer
                // ExtensionData block, and only the first recovery agent after the marker is used.
                string issuedTo = Utility.GetStringBetween(data, "IssuedTo>", "<").Trim();
                string issuedBy = Utility.GetStringBetween(data, "IssuedBy>", "<").Trim();
                string expirationDate = Utility.GetStringBetween(data, "ExpirationDate>", "<").Trim();

                // All three fields must be non-empty; the single row gets the fixed purpose "File
                // Recovery".
                if (issuedBy != "" && issuedTo != "" && expirationDate != "")
                {
                    SecurityReportTableSection publicKeyPolicy = new SecurityReportTableSection() { sectionName = "Public Key Policies/Encrypting File System" };
                    sectionList.Add(publicKeyPolicy);

                    SecurityReportTable encryptPolicy = new SecurityReportTable();
                    publicKeyPolicy.tableList.Add(encryptPolicy);

                    encryptPolicy.tableName = "Certificates";
                    encryptPolicy.tableHeadings.Add("Issued To");
                    encryptPolicy.tableHeadings.Add("Issued By");
                    encryptPolicy.tableHeadings.Add("Expiration Date");
                    encryptPolicy.tableHeadings.Add("Intended Purposes");
                    encryptPolicy.tableRows.Add(new List<string>() { issuedTo, issuedBy, expirationDate, "File Recovery" });
                }
            }
            catch
            {
            }

            return sectionList;
        }

        /// <summary>
        /// Adds one Policy/Setting row for the first occurrence of tag in data. The value is the
        /// text after the next Setting marker, or after Display when Display comes first; an empty
        /// value adds no row. Example: from
        /// "PasswordHistorySize&lt;/q1:Name&gt;&lt;q1:SettingNumber&gt;24&lt;/q1:SettingNumber&gt;",
        /// the text after Setting is "Number&gt;24&lt;/...". The value between "&gt;" and "&lt;" is
        /// 24, and with the wording " passwords remembered" the row reads "24 passwords
        /// remembered".
        /// </summary>
        private static void AddPolicyValue(string data, SecurityReportTable table, string tag, string policy, string wording, bool zeroIsDisabled)
        {
            try
            {
                string policyData = Utility.GetStringAfter(data, tag).Trim();

                string settingTag = "Setting";
                int settingIndex = policyData.IndexOf("Setting");
                int displayIndex = policyData.IndexOf("Display");
                // displayIndex must be positive and before settingIndex. When Setting is absent,
                // settingIndex is -1, so the check fails and the search still uses Setting.
                if (displayIndex > 0 && displayIndex < settingIndex)
                {
                    settingTag = "Display";
                }

                policyData = Utility.GetStringAfter(policyData, settingTag).Trim();
                policyData = Utility.GetStringBetween(policyData, ">", "<").Trim();

                if (policyData == "")
                {
                    return;
                }

                // "0" maps to Disabled only when zeroIsDisabled is set. The exact lower-case
                // values true and false become Enabled and Disabled without the wording, and any
                // other value gets the wording appended.
                if (policyData == "0" & zeroIsDisabled)
                {
                    policyData = "Disabled";
                }
                else if (policyData == "false")
                {
                    policyData = "Disabled";
                }
                else if (policyData == "true")
                {
                    policyData = "Enabled";
                }
                else
                {
                    policyData += wording;
                }

                List<string> row = new List<string>();
                row.Add(policy);
                row.Add(policyData);
                table.tableRows.Add(row);
            }
            catch
            {

            }

        }

        /// <summary>
        /// Fills userRightsMapping with 24 privilege constants and their display names on first
        /// use, and again whenever the map is empty; later calls reuse it. Only rights in this map
        /// reach the User Rights Assignment table.
        /// </summary>
        private static void GetUserRightsMapping()
        {
            try
            {
                if (userRightsMapping == null || userRightsMapping.Count < 1)
                {
                    userRightsMapping = new Dictionary<string, string>();

                    userRightsMapping.Add("SeAssignPrimaryTokenPrivilege", "Replace a process level token");
                    userRightsMapping.Add("SeAuditPrivilege", "Generate security audits");
                    userRightsMapping.Add("SeBackupPrivilege", "Back up files and directories");
                    userRightsMapping.Add("SeBatchLogonRight", "Log on as a batch job");
                    userRightsMapping.Add("SeChangeNotifyPrivilege", "Bypass traverse checking");
                    userRightsMapping.Add("SeCreatePagefilePrivilege", "Create a pagefile");
                    userRightsMapping.Add("SeDebugPrivilege", "Debug programs");
                    userRightsMapping.Add("SeEnableDelegationPrivilege", "Enable computer and user accounts to be trusted for delegation");
                    userRightsMapping.Add("SeIncreaseBasePriorityPrivilege", "Increase scheduling priority");
                    userRightsMapping.Add("SeIncreaseQuotaPrivilege", "Adjust memory quotas for a process");
                    userRightsMapping.Add("SeInteractiveLogonRight", "Allow log on locally");
                    userRightsMapping.Add("SeLoadDriverPrivilege", "Load and unload device drivers");
                    userRightsMapping.Add("SeMachineAccountPrivilege", "Add workstations to domain");
                    userRightsMapping.Add("SeNetworkLogonRight", "Access this computer from the network");
                    userRightsMapping.Add("SeProfileSingleProcessPrivilege", "Profile single process");
                    userRightsMapping.Add("SeRemoteShutdownPrivilege", "Force shutdown from a remote system");
                    userRightsMapping.Add("SeRestorePrivilege", "Restore files and directories");
                    userRightsMapping.Add("SeSecurityPrivilege", "Manage auditing and security log");
                    userRightsMapping.Add("SeShutdownPrivilege", "Shut down the system");
                    userRightsMapping.Add("SeSystemEnvironmentPrivilege", "Modify firmware environment values");
                    userRightsMapping.Add("SeSystemProfilePrivilege", "Profile system performance");
                    userRightsMapping.Add("SeSystemTimePrivilege", "Change the system time");
                    userRightsMapping.Add("SeTakeOwnershipPrivilege", "Take ownership of files or other objects");
                    userRightsMapping.Add("SeUndockPrivilege", "Remove computer from docking station");
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Reads the XML report of the domain controller policy. It needs "&lt;Domain" in the text
        /// and a document that loads as XML; otherwise it returns an empty list, though
        /// policyDomain may already have been set. Three separate blocks then build the User Rights
        /// Assignment, Security Options and Advanced Audit Configuration sections, each guarded so
        /// that a failure in one does not stop the others.
        /// </summary>
        public static List<SecurityReportTableSection> ParseDefaultDcPolicySectionsXml(string xml, ref string policyDomain)
        {
            List<SecurityReportTableSection> sectionList = new List<SecurityReportTableSection>();
            try
            {
                if (xml != "")
                    if (policyDomain == "")
                    {
                        string tempPolicyDomain = Utility.GetStringBetween(xml, "<Domain ", "</Domain>");
                        tempPolicyDomain = Utility.GetStringAfter(tempPolicyDomain, ">");

                        if (tempPolicyDomain != "")
                            policyDomain = tempPolicyDomain;
                    }

                if (!xml.Contains("<Domain"))
                {
                    return sectionList;
                }

                GetUserRightsMapping();

                XmlDocument xmlDoc = new XmlDocument();
                // Malformed XML throws here, and the outer catch returns the still-empty list.
                xmlDoc.LoadXml(xml);

                // User Rights Assignment
                try
                {
                    // GetElementsByTagName matches the qualified name, so only elements written
                    // with the q1 prefix are found.
                    XmlNodeList xList = xmlDoc.GetElementsByTagName("q1:UserRightsAssignment");
                    if (xList.Count > 0)
                    {
                        SortedDictionary<string, string> rights = new SortedDictionary<string, string>();
                        foreach (XmlNode node in xList)
                        {
                            try
                            {
                                // read LGPO settings with iteration to be flexible to the XML length potentially having different orders
                                string settingData = Utility.GetStringAfter(node.InnerXml, "<q1:Name ").Trim();
                                // The marker ends in a space, so it matches a q1:Name start tag
                                // with a space after the name, such as one carrying attributes,
                                // and not "<q1:Name>".
                                settingData = Utility.GetStringBetween(settingData, ">", "<").Trim();
                                if (settingData == "")
                                {
                                    continue;
                                }
                                if (!userRightsMapping.ContainsKey(settingData)) // is applicable
                                {
                                    continue;
                                }
                                // parse members type
                                List<string> namesList = new List<string>();

                                // Members are the text of unprefixed Name children under each
                                // q1:Member child; several members are joined with ", ".
                                foreach (XmlNode node1 in node.ChildNodes)
                                {
                                    if (node1.Name == "q1:Member")
                                    {
                                        foreach (XmlNode node2 in node1.ChildNodes)
                                        {
                                            if (node2.Name == "Name")
                                            {
                                                namesList.Add(node2.InnerText);
                                            }
                                        }
                                    }
                                }
                                if (namesList.Count < 0)
                                {
                                    continue;
                                }

                                // The sorted dictionary orders the rows by display name. If a
                                // second node maps to the same display name, Add throws and the
                                // inner catch skips that node, so the first node's members are
                                // kept.
                                rights.Add(userRightsMapping[settingData], string.Join(", ", namesList));
                            }
                            catch
                            {

                            }
                        }

                        if (rights.Count > 0)
                        {
                            SecurityReportTableSection localRightsPolicy = new SecurityReportTableSection() { sectionName = "Local Policies/User Rights Assignment" };
                            sectionList.Add(localRightsPolicy);

                            SecurityReportTable assignList = new SecurityReportTable();
                            localRightsPolicy.tableList.Add(assignList);

                            assignList.tableHeadings.Add("Policy");
                            assignList.tableHeadings.Add("Setting");
                            foreach (KeyValuePair<string, string> right in rights)
                            {
                                assignList.tableRows.Add(new List<string>() { right.Key, right.Value });
                            }
                        }
                    }
                }
                catch
                {
                }

                // local security options, contain more than one class, so create sections per class
                try
                {
                    XmlNodeList xList = xmlDoc.GetElementsByTagName("q1:SecurityOptions");
                    if (xList.Count > 0)
                    {
                        // Tables are keyed by their class text, so all options with the same
                        // prefix share one table, and the sorted dictionary orders the tables by
                        // that key.
                        SortedDictionary<string, SecurityReportTable> lgpoSetting = new SortedDictionary<string, SecurityReportTable>();
                        foreach (XmlNode node in xList)
                        {
                            try
                            {
                                // Example: a node containing "<q1:Display><q1:Name>Accounts: Guest
                                // account
                                // status</q1:Name><q1:DisplayBoolean>false</q1:DisplayBoolean>"
                                // gives the name "Accounts: Guest account status". The next
                                // "<q1:Display" is DisplayBoolean, so the value is the text after
                                // its ">", which is false and is shown as Disabled in the table
                                // "Accounts".
                                string settingData = Utility.GetStringAfter(node.InnerXml, "<q1:Display").Trim();
                                string policyName = Utility.GetStringBetween(settingData, "Name>", "<").Trim();
                                string policyValue = Utility.GetStringBetween(settingData, "<q1:Display", "<").Trim();
                                policyValue = Utility.GetStringAfter(policyValue, ">").Trim();

                                if (policyName == "" || policyValue == "")
                                {
                                    continue;
                                }

                                // Only the exact lower-case true and false are translated; numbers
                                // and other text are shown as found.
                                if (policyValue == "false")
                                {
                                    policyValue = "Disabled";
                                }
                                else if (policyValue == "true")
                                {
                                    policyValue = "Enabled";
                                }

                                // The class is the part of the name before the colon. The regex
                                // then upper-cases the first character and every character after
                                // whitespace, so "network access" becomes "Network Access".
                                string policyClass = Utility.GetStringBefore(policyName, ":").Trim();
                                // try to make camel case if not
                                policyClass = System.Text.RegularExpressions.Regex.Replace(policyClass, @"(^\w)|(\s\w)", m => m.Value.ToUpper());

                                if (!lgpoSetting.ContainsKey(policyClass))
                                {
                                    SecurityReportTable assignList1 = new SecurityReportTable();
                                    assignList1.tableName = policyClass;
                                    assignList1.tableHeadings.Add("Policy");
                                    assignList1.tableHeadings.Add("Setting");

                                    lgpoSetting.Add(policyClass, assignList1);
                                }

                                // Rows within a table keep document order; only the tables
                                // themselves are sorted.
                                lgpoSetting[policyClass].tableRows.Add(new List<string>() { policyName, policyValue });
                            }
                            catch
                            {
                            }
                        }

                        if (lgpoSetting.Count > 0)
                        {
                            SecurityReportTableSection localOptionsPolicy = new SecurityReportTableSection() { sectionName = "Local Policies/Security Options" };
                            sectionList.Add(localOptionsPolicy);

                            foreach (KeyValuePair<string, SecurityReportTable> setting in lgpoSetting)
                            {
                                localOptionsPolicy.tableList.Add(setting.Value);
                            }
                        }
                    }
                }
                catch
                {
                }

                // advanced audit configuration 

                try
                {
                    // Audit settings use the q2 prefix, again matched by qualified tag name.
                    XmlNodeList xList = xmlDoc.GetElementsByTagName("q2:AuditSetting");
                    if (xList.Count > 0)
                    {
                        SortedDictionary<string, SecurityReportTable> lgpoSetting = new SortedDictionary<string, SecurityReportTable>();
                        foreach (XmlNode node in xList)
                        {
                            try
                            {
                                string settingData = Utility.GetStringAfter(node.InnerXml, "<q2:SubcategoryName").Trim();
                                string policyName = Utility.GetStringBetween(settingData, ">", "<").Trim();
                                settingData = Utility.GetStringAfter(node.InnerXml, "<q2:SettingValue").Trim();
                                string policyValue = Utility.GetStringBetween(settingData, ">", "<").Trim();

                                if (policyName == "" || policyValue == "")
                                {
                                    continue;
                                }

                                // Only the Audit Credential Validation subcategory is reported;
                                // every other audit setting is skipped.
                                if (policyName != "Audit Credential Validation")
                                {
                                    continue;
                                }

                                // Only "0" and "1" are renamed, to Failure and Success; any other
                                // setting value is shown as its raw text.
                                if (policyValue == "0")
                                {
                                    policyValue = "Failure";
                                }
                                else if (policyValue == "1")
                                {
                                    policyValue = "Success";
                                }

                                // The table key is derived from the subcategory name in the same
                                // way as for security options.
                                string policyClass = Utility.GetStringBefore(policyName, ":").Trim();
                                // try to make camel case if not
                                policyClass = System.Text.RegularExpressions.Regex.Replace(policyClass, @"(^\w)|(\s\w)", m => m.Value.ToUpper());

                                if (!lgpoSetting.ContainsKey(policyClass))
                                {
                                    SecurityReportTable assignList1 = new SecurityReportTable();
                                    assignList1.tableName = policyClass;
                                    assignList1.tableHeadings.Add("Policy");
                                    assignList1.tableHeadings.Add("Setting");

                                    lgpoSetting.Add(policyClass, assignList1);
                                }

                                lgpoSetting[policyClass].tableRows.Add(new List<string>() { policyName, policyValue });
                            }
                            catch
                            {
                            }
                        }

                        if (lgpoSetting.Count > 0)
                        {
                            // This section appears only if the credential validation setting was
                            // found with a non-empty name and value.
                            SecurityReportTableSection localOptionsPolicy = new SecurityReportTableSection() { sectionName = "Advanced Audit Configuration" };
                            sectionList.Add(localOptionsPolicy);

                            foreach (KeyValuePair<string, SecurityReportTable> setting in lgpoSetting)
                            {
                                localOptionsPolicy.tableList.Add(setting.Value);
                            }
                        }
                    }
                }
                catch
                {
                }
            }
            catch
            {
            }

            return sectionList;
        }


    }
}
