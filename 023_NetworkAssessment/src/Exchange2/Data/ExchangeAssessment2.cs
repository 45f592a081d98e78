/*
 * Holds the data gathered about an Exchange or Office 365 environment and turns it into report
 * figures and Word tables. The data is a user list, a name-keyed set of distribution groups, and
 * many lists of per-object property dictionaries. Instance query methods scan users2 and
 * distributionGroups to count or list mailboxes by quota state, empty groups and group membership.
 * They read addresses through the case-insensitive GetDictionaryValue. Static helpers turn raw
 * property names into readable labels and raw values into dates. AddGenericPropertyTable writes a
 * title paragraph and then a two-column table built by AddRowsToTable, which passes each non-empty
 * entry through LookupPropertyNameAndValue.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Collections;
using System.IO;
using System.Drawing;
using Color = System.Drawing.Color;
using System.Text.RegularExpressions;
using NetworkAssessment;
using System.Globalization;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;

namespace NetworkAssessment.Exchange2.Data
{
    /// <summary>
    /// The instance fields are filled from outside this class; the methods below only read users2
    /// and distributionGroups and never modify them.
    /// </summary>
    public class ExchangeAssessment2
    {
        /// <summary>
        /// Only four exact, case-sensitive values are recognised by GetExchangeEditionFirstPart;
        /// any other value yields an empty edition string.
        /// </summary>
        public string exchangeVersion = "";
        public string programVersion = "";
        public string comment = "";
        public string runDate = "";
        public string runDateFormattedUtc = "";
        public string Culture = "en-US";
        public string guid = "";
        public List<ExchangeUser2> users2 = new List<ExchangeUser2>();
        /// <summary>
        /// Keyed by group name; the counting and listing methods skip an entry stored under the
        /// empty key.
        /// </summary>
        public SortedDictionary<string, ExchangeDistributionGroup2> distributionGroups = new SortedDictionary<string, ExchangeDistributionGroup2>();
        /// <summary>
        /// Each list below holds one SortedDictionary per object, mapping property name to string
        /// value; GetSortedList orders and filters such lists, and AddGenericPropertyTable renders
        /// one dictionary.
        /// </summary>
        public List<SortedDictionary<string, string>> exchangeServer = new List<SortedDictionary<string, string>>();
        public List<SortedDictionary<string, string>> mailboxDatabase = new List<SortedDictionary<string, string>>();
        public List<SortedDictionary<string, string>> retentionPolicies = new List<SortedDictionary<string, string>>();
        public List<SortedDictionary<string, string>> retentionPolicyTags = new List<SortedDictionary<string, string>>();
        public List<ExchangePublicFolder2> publicFolders = new List<ExchangePublicFolder2>();
        public List<SortedDictionary<string, string>> publicFolderDatabases = new List<SortedDictionary<string, string>>();
        public List<SortedDictionary<string, string>> mailboxServers = new List<SortedDictionary<string, string>>();
        public List<SortedDictionary<string, string>> casArrays = new List<SortedDictionary<string, string>>();
        public List<SortedDictionary<string, string>> casServers = new List<SortedDictionary<string, string>>();
        public List<SortedDictionary<string, string>> transportServers = new List<SortedDictionary<string, string>>();
        public List<SortedDictionary<string, string>> transportConfigs = new List<SortedDictionary<string, string>>();
        public List<SortedDictionary<string, string>> sendConnectors = new List<SortedDictionary<string, string>>();
        public List<SortedDictionary<string, string>> receiveConnectors = new List<SortedDictionary<string, string>>();
        public List<SortedDictionary<string, string>> exchangeCertificates = new List<SortedDictionary<string, string>>();
        public List<SortedDictionary<string, string>> owaVirtualDirectories = new List<SortedDictionary<string, string>>();
        public List<SortedDictionary<string, string>> outlookAnywheres = new List<SortedDictionary<string, string>>();
        public List<SortedDictionary<string, string>> activeSyncVirtualDirectories = new List<SortedDictionary<string, string>>();
        public List<SortedDictionary<string, string>> activeSyncOrganizationSettings = new List<SortedDictionary<string, string>>();
        public List<SortedDictionary<string, string>> ecpVirtualDirectories = new List<SortedDictionary<string, string>>();
        public List<SortedDictionary<string, string>> rpcClientAccess = new List<SortedDictionary<string, string>>();
        public List<SortedDictionary<string, string>> databaseAvailabilityGroups = new List<SortedDictionary<string, string>>();
        public List<SortedDictionary<string, string>> databaseAvailabilityGroupNetworks = new List<SortedDictionary<string, string>>();
        public List<SortedDictionary<string, string>> mailboxDatabaseBreakdowns = new List<SortedDictionary<string, string>>();

        /// <summary>
        /// Matching is exact and case-sensitive, so "Exchange2010" or an unset version returns
        /// string.Empty rather than a name.
        /// </summary>
        public string GetExchangeEditionFirstPart()
        {
            string returnValue = string.Empty;

            if (this.exchangeVersion == "exchange2007")
            {
                returnValue = "Exchange 2007";
            }
            else if (this.exchangeVersion == "exchange2010")
            {
                returnValue = "Exchange 2010";
            } else if (this.exchangeVersion == "exchange365") {
                returnValue = "Office 365";
            }  else if (this.exchangeVersion == "exchange2013") {
                returnValue = "Exchange 2013";
            }

            return returnValue;
        }



        /// <summary>
        /// Dictionary keys are case-sensitive, so PascalCase and lowercase forms of the same
        /// attribute need separate entries. Both "DisplayName" and "displayname" map to "Display
        /// Name". Names missing here fall through to camel-case splitting in LookupPropertyName.
        /// </summary>
        public static Dictionary<string, string> propertyLookup = new Dictionary<string, string>()
        {
            { "DisplayName" , "Display Name" },
            { "FirstName" , "First Name" },
            { "LastName" , "Last Name" },
            { "LegacyExchangeDN" , "Legacy Exchange DN" },
            { "ServerLegacyDN" , "Server Legacy DN" },

            { "UMEnabled" , "UM Enabled" },
            { "UMDtmfMap" , "UM Dtmf Map" },
            { "UMCallingLineIds" , "UM Calling Line Ids" },
            { "AllowUMCallsFromNonUsers" , "Allow UM Calls From Non-Users" },
            { "QueryBaseDNRestrictionEnabled" , "Query Base DN Restriction Enabled" },

            { "PSComputerName" , "PS Computer Name" },
            { "SKUAssigned" , "SKU Assigned" },
            { "UserSMimeCertificate" , "User SMime Certificate" },

            { "WhenChangedUTC" , "Modified Time UTC" },
            { "WhenChanged" , "Modified Time" },
            { "WhenCreatedUTC" , "Create Time UTC" },
            { "WhenCreated" , "Create Time" },

            { "lastlogontimestamp" , "Last Logon Timestamp" },
            { "accountexpires" , "Account Expires" },
            { "adspath" , "ADS Path" },
            { "badpasswordtime" , "Bad Password Time" },
            { "badpwdcount" , "Bad Password Count" },
            { "cn" , "CN" },
            { "codepage" , "Code Page" },
            { "countrycode" , "Country Code" },
            { "displayname" , "Display Name" },
            { "givenname" , "Given Name" },
            { "distinguishedname" , "Distinguished Name" },
            { "dscorepropagationdata" , "DS-Core-Propagation-Data" },
            { "homemdb" , "Home MDB" },
            { "homemta" , "Home MTA" },
            { "instancetype" , "Instance Type" },
            { "lastlogoff" , "Last Logoff" },
            { "lastlogon" , "Last Logon" },
            { "legacyexchangedn" , "Legacy Exchange DN" },
            { "logoncount" , "Logon Count" },
            { "mail" , "Mail" },
            { "mailnickname" , "Mail Nickname" },
            { "mdbusedefaults" , "MDB Use Defaults" },
            { "msexchalobjectversion" , "MSExchangeAL Object Version" },
            { "msexchhomeservername" , "MSExchange Home Servername" },
            { "msexchmailboxguid" , "MSExchange Mailbox Guid" },
            { "msexchmailboxsecuritydescriptor" , "MSExchange Mailbox Security Descriptor" },
            { "msexchpoliciesincluded" , "MSExchange Policies Included" },
            { "msexchuseraccountcontrol" , "MSExchange User Account Control" },
            { "name" , "Name" },
            { "objectcategory" , "Object Category" },
            { "objectclass" , "Object Class" },
            { "objectguid" , "Object Guid" },
            { "objectsid" , "Objects ID" },
            { "primarygroupid" , "Primary Group ID" },
            { "proxyaddresses" , "Proxy Addresses" },
            { "pwdlastset" , "Password Last Set" },
            { "samaccountname" , "Sam Account Name" },
            { "samaccounttype" , "Sam Account Type" },
            { "showinaddressbook" , "Show in Address Book" },
            { "textencodedoraddress" , "Text Encodedor Address" },
            { "useraccountcontrol" , "User Account Control" },
            { "usnchanged" , "USN Changed" },
            { "usncreated" , "USN Created" },
            { "whenchanged" , "When Changed" },
            { "whencreated" , "When Created" }

        };

        /// <summary>
        /// Names listed here translate to "", which AddRowsToTable treats as a signal to drop the
        /// row entirely.
        /// </summary>
        public static List<string> propertyFilter = new List<string>()
        {
            "RunspaceId"
        };

        /// <summary>
        /// Membership is tested against the translated name from LookupPropertyName, not the raw
        /// key. For example, "LastLogonTime" is absent from propertyLookup, is split into "Last
        /// Logon Time", and so matches here.
        /// </summary>
        public static List<string> propertyConvertToDate = new List<string>()
        {
            "lastlogoff", "lastlogon", "pwdlastset", "Last Logoff Time", "Last Logon Time"
        };


        /// <summary>
        /// Both outputs start as the inputs, so if either the name lookup or the date conversion
        /// throws, the caller still gets the original name or value. Exceptions are swallowed and
        /// never reach the caller.
        /// </summary>
        public static void LookupPropertyNameAndValue(string property, string val, out string outName, out string outVal)
        {
            outName = property;
            outVal = val;

            try
            {
                // LookupPropertyName throws ArgumentNullException for a null name through
                // ContainsKey; the empty catch keeps outName as the raw property.
                outName = LookupPropertyName(property);
            }
            catch
            {
            }

            try
            {
                DateTime dt;
                dt = new DateTime();



                // Conversions are tried in order. First, "0" becomes the never-date text. Second,
                // a string DateTime.TryParse accepts under the current culture is used. Third, a
                // value containing "." has its part before the first "." parsed as yyyyMMddHHmmss.
                // Last, a plain integer is read as a Windows file time.
                if (propertyConvertToDate.Contains(outName))
                {
                    if (val == "0")
                        outVal = Utility.GetNeverDateString();
                    else if (DateTime.TryParse(val, out dt))
                        outVal = dt.ToString();
                    else
                    {
                        try
                        {
                            // Example: "20130415093000.0Z" gives "20130415093000", which parses to
                            // 15 April 2013 09:30:00 and is rendered with the current culture's
                            // default format.
                            if(val.Contains("."))
                            {
                                string valBefore = Utility.GetStringBefore(val, ".");
                                dt = DateTime.ParseExact(valBefore, "yyyyMMddHHmmss", CultureInfo.InvariantCulture, DateTimeStyles.None);
                                outVal = dt.ToString();

                            }

                        }
                        catch
                        {
                        }
                        // An unchanged outVal means the dotted-timestamp attempt did not run or
                        // failed. Only then is the value tried as a 64-bit count of 100-nanosecond
                        // ticks since 1601 UTC, converted to local time. A negative or
                        // out-of-range count makes FromFileTime throw; the outer catch then leaves
                        // the raw value.
                        if (val == outVal)
                        {
                            long val2 = 0;
                            if (long.TryParse(val, out val2))
                                outVal = DateTime.FromFileTime(val2).ToString();

                        }

                    }
                }

            }
            catch
            {

            }
        }


        /// <summary>
        /// Resolution order matters: the filter is checked before the lookup table, so a name in
        /// both would still be hidden. Returns "" for filtered names, a lookup label if present,
        /// otherwise the name with a space inserted before every uppercase letter after the first.
        /// </summary>
        public static string LookupPropertyName(string property)
        {
            if (propertyFilter.Contains(property))
                return "";
            else if (propertyLookup.ContainsKey(property))
                return propertyLookup[property];
            else
            {
                // Example: "MaxSendSize" becomes "Max Send Size". Runs of capitals split letter by
                // letter, so an unlisted "UMMode" would become "U M Mode"; this is why acronym
                // names need lookup entries. Names of zero or one character pass through
                // unchanged.
                if (property.Length > 1)
                {
                    StringBuilder sb = new StringBuilder();
                    sb.Append(property[0]);

                    for (int a = 1; a < property.Length; a++)
                    {
                        if (char.IsUpper(property[a]))
                        {
                            sb.Append(" ");
                        }

                        sb.Append(property[a]);
                    }

                    property = sb.ToString();
                }

                return property;
            }
        }

        /// <summary>
        /// The braces are stripped and the key is split on ':'. Only the second segment is matched,
        /// and any further segments are ignored. A key without ':' returns "", while an
        /// unrecognised plan code returns the original key, braces included. Example:
        /// "{tenant:ENTERPRISEPACK}" becomes "tenant" and "ENTERPRISEPACK", giving "Office 365
        /// (Plan E3)".
        /// </summary>
        public static string GetLicense(string key)
        {
            string s = key.Replace("{", string.Empty);
            s = s.Replace("}", string.Empty);


            string[] pipe = s.Split(':');
            if (pipe.Length < 2)
                return "";

            switch (pipe[1])
            {
                case "DESKLESSPACK": return "Office 365 (Plan K1)";
                case "DESKLESSWOFFPACK": return "Office 365 (Plan K2)";
                case "LITEPACK": return "Office 365 (Plan P1)";
                case "EXCHANGESTANDARD": return "Office 365 Exchange Online Only";

                case "STANDARDPACK": return "Office 365 (Plan E1)";
                case "STANDARDWOFFPACK": return "Office 365 (Plan E2)";

                case "ENTERPRISEPACK": return "Office 365 (Plan E3)";
                case "ENTERPRISEPACKLRG": return "Office 365 (Plan E3)";
                case "ENTERPRISEWITHSCAL": return "Office 365 (Plan E4)";

                case "STANDARDPACK_STUDENT": return "Office 365 (Plan A1) for Students";
                case "STANDARDWOFFPACKPACK_STUDENT": return "Office 365 (Plan A2) for Students";
                case "ENTERPRISEPACK_STUDENT": return "Office 365 (Plan A3) for Students";
                case "ENTERPRISEWITHSCAL_STUDENT": return "Office 365 (Plan A4) for Students";

                case "STANDARDPACK_FACULTY": return "Office 365 (Plan A1) for Faculty";
                case "STANDARDWOFFPACKPACK_FACULTY": return "Office 365 (Plan A2) for Faculty";
                case "ENTERPRISEPACK_FACULTY": return "Office 365 (Plan A3) for Faculty";
                case "ENTERPRISEWITHSCAL_FACULTY": return "Office 365 (Plan A4) for Faculty";

                case "ENTERPRISEPACK_B_PILOT": return "Office 365 (Enterprise Preview)";
                case "STANDARD_B_PILOT": return "Office 365 (Small Business Preview)";

            }
            return key;
        }

        /// <summary>
        /// Does a linear, case-insensitive key search using current-culture lowercasing and returns
        /// the first match in the dictionary's sorted key order. A null dictionary or null
        /// columnKey throws inside the try, so the default value comes back, as it does when no key
        /// matches.
        /// </summary>
        public static string GetDictionaryValue(SortedDictionary<string, string> values, string columnKey, string defaultValue = "")
        {
            string returnValue = defaultValue;

            try
            {
                string columnKeyLower = columnKey.ToLower();

                foreach (KeyValuePair<string, string> kvp in values)
                {
                    if (kvp.Key.ToLower() == columnKeyLower)
                        return values[kvp.Key];
                }
            }
            catch
            {
            }

            return returnValue;
        }

        /// <summary>
        /// Counts groups whose member list is empty, skipping the empty-name key. The result always
        /// equals the length of GetEmptyDistributionLists, which applies the same two tests. A null
        /// memberList throws here because nothing is caught.
        /// </summary>
        public int GetEmptyDistributionListCount()
        {
            int returnValue = 0;
            IDictionaryEnumerator myEnumerator = this.distributionGroups.GetEnumerator();
            while (myEnumerator.MoveNext())
            {
                string key = (string)myEnumerator.Key;
                ExchangeDistributionGroup2 tmp = (ExchangeDistributionGroup2)myEnumerator.Value;

                if (key == "")
                    continue;

                if (tmp.memberList.Count == 0)
                    returnValue++;
            }

            return returnValue;
        }

        /// <summary>
        /// Returns the names of the empty groups in the distributionGroups key order, which is
        /// sorted.
        /// </summary>
        public List<string> GetEmptyDistributionLists()
        {
            List<string> returnValue = new List<string>();
            IDictionaryEnumerator myEnumerator = this.distributionGroups.GetEnumerator();
            while (myEnumerator.MoveNext())
            {
                string key = (string)myEnumerator.Key;
                ExchangeDistributionGroup2 tmp = (ExchangeDistributionGroup2)myEnumerator.Value;

                if (key == "")
                    continue;

                if (tmp.memberList.Count == 0)
                {
                    returnValue.Add(key);
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Counts mailbox users with a quota whose usage is strictly above percent. Nothing is
        /// clamped here, so over-quota mailboxes count too. Example: 9.5 GB used of a 10 GB quota
        /// gives 95, which is counted for percent 90 but not for percent 95.
        /// </summary>
        public int GetHighMailboxUtilizationCount(int percent)
        {
            int returnValue = 0;

            foreach (ExchangeUser2 user in this.users2)
            {
                if (!user.hasMailbox)
                    continue;
                if (user.mailboxSizeIsUnlimited)
                    continue;
                // This is double division, so a zero quota does not throw. Nonzero usage gives
                // infinity and is counted; zero usage gives NaN, which fails the comparison and is
                // not counted.
                double util = (double)user.mailboxSizeBytesUsedTotal / (double)user.mailboxSizeBytesQuota;
                if (util*100 > percent)
                    returnValue++;
     

            }

            return returnValue;
        }

        /// <summary>
        /// Lists primary SMTP addresses of quota-bound mailboxes whose usage falls in the half-open
        /// band minPercent up to but not including maxPercent. Users without a PrimarySmtpAddress
        /// entry are silently left out, so the list can be shorter than the matching population.
        /// </summary>
        public List<string> GetHighMailboxUtilizations(int minPercent, int maxPercent)
        {
            List<string> returnValue = new List<string>();

            foreach (ExchangeUser2 user in this.users2)
            {
                if (!user.hasMailbox)
                    continue;
                if (user.mailboxSizeIsUnlimited)
                    continue;
                double util = (double)user.mailboxSizeBytesUsedTotal / (double)user.mailboxSizeBytesQuota;
                // Clamping puts every over-quota mailbox at exactly 100 percent. Example: 12 GB on
                // a 10 GB quota gives 1.2, clamped to 100, which falls in the band 90 to 101 but
                // not in the band 90 to 100.
                if (util > 1.0)
                {
                    util = 1.0;
                }

                if (util * 100 >= minPercent && util*100 < maxPercent)
                {
                    string returnAddress = GetDictionaryValue(user.userDictionary, "PrimarySmtpAddress", "");
                    if (!string.IsNullOrEmpty(returnAddress))
                    {
                        returnValue.Add(returnAddress);
                    }
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Counts users who have a mailbox flagged as unlimited. An exception for one user is
        /// written to the console and that user is skipped, so the count continues.
        /// </summary>
        public int GetMailboxWithoutQuotaCount()
        {
            int returnValue = 0;

            foreach (ExchangeUser2 user in this.users2)
            {
                try
                {
                    if (!user.hasMailbox)
                        continue;
                    if (user.mailboxSizeIsUnlimited)
                        returnValue++;
                }
                catch( Exception ex)
                {
                    Console.WriteLine(ex.ToString());
                }


            }


            return returnValue;
        }

        /// <summary>
        /// Returns the same population as GetMailboxWithoutQuotaCount, minus users lacking a
        /// PrimarySmtpAddress, so its length can be smaller than that count.
        /// </summary>
        public List<string> GetMailboxWithoutQuotas()
        {
            List<string> returnValue = new List<string>();

            foreach (ExchangeUser2 user in this.users2)
            {
                try
                {
                    if (!user.hasMailbox)
                        continue;
                    if (user.mailboxSizeIsUnlimited)
                    {
                        string returnAddress = GetDictionaryValue(user.userDictionary, "PrimarySmtpAddress", "");
                        if (!string.IsNullOrEmpty(returnAddress))
                        {
                            returnValue.Add(returnAddress);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.ToString());
                }


            }


            return returnValue;
        }



        /// <summary>
        /// Passing an empty matchingColumn turns off filtering, so this overload only reorders.
        /// </summary>
        public static List<SortedDictionary<string, string>> GetSortedList(List<SortedDictionary<string, string>> list, string columnKey)
        {
            return GetSortedList(list, columnKey, "", "");
        }

        /// <summary>
        /// Collects the distinct values of columnKey, sorts them with the default culture-aware
        /// string comparison, and then scans the whole list once per distinct value. Dictionaries
        /// sharing a value stay in their original relative order. The same dictionary instances are
        /// returned, not copies. A null list returns an empty list.
        /// </summary>
        public static List<SortedDictionary<string, string>> GetSortedList(List<SortedDictionary<string, string>> list, string columnKey, string matchingColumn, string matchingValue)
        {
            List<SortedDictionary<string, string>> returnValue = new List<SortedDictionary<string, string>>();
            if (list == null)
                return returnValue;

            List<string> sortedValues = new List<string>();
            foreach (SortedDictionary<string, string> sd in list)
            {
                // Dictionaries lacking columnKey contribute no sort value. In the second pass,
                // their indexer lookup throws KeyNotFoundException, which the empty catch absorbs,
                // so they are excluded from the result.
                if (!sd.ContainsKey(columnKey))
                    continue;

                if (!sortedValues.Contains(sd[columnKey]))
                    sortedValues.Add(sd[columnKey]);
            };

            sortedValues.Sort();
            bool matching = false;

            if (matchingColumn != "")
                matching = true;

            foreach (string sortKey in sortedValues)
            {
                foreach (SortedDictionary<string, string> sd in list)
                {
                    try
                    {
                        if (sd[columnKey] == sortKey)
                        {
                            if (matching)
                            {
                                // The filter compares lowercased strings, so matchingValue matches
                                // regardless of case. A dictionary without matchingColumn is
                                // dropped. Example: matching "Enabled" against "true" keeps rows
                                // whose Enabled value is "True" or "TRUE".
                                if (sd.ContainsKey(matchingColumn) && sd[matchingColumn].ToLower() == matchingValue.ToLower())
                                    returnValue.Add(sd);
                            }
                            else
                                returnValue.Add(sd);
                        }
                    }
                    catch
                    {

                    }
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Returns false only when some user's PrimarySmtpAddress equals the argument exactly, with
        /// case-sensitive ==. Any address not found among users, including a mistyped one or an
        /// empty string when no user lacks an address, is reported as a distribution list.
        /// distributionGroups is never consulted.
        /// </summary>
        public bool IsDistributionList(string emailAddress)
        {
            foreach (ExchangeUser2 user in this.users2)
            {
                string returnAddress = GetDictionaryValue(user.userDictionary, "PrimarySmtpAddress", "");
                if (returnAddress == emailAddress)
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Finds every group whose member list contains the user's primary SMTP address, compared
        /// exactly and case-sensitively. The break stops scanning a group after its first hit.
        /// Because keys come from another dictionary, Add never sees a duplicate. A user without an
        /// address, or a null user, yields an empty result through the catches.
        /// </summary>
        public SortedDictionary<string, ExchangeDistributionGroup2> GetUsersDistriubtionGroups(ExchangeUser2 user)
        {
            SortedDictionary<string, ExchangeDistributionGroup2> returnValue = new SortedDictionary<string, ExchangeDistributionGroup2>();

            try
            {
                string address = GetDictionaryValue(user.userDictionary, "PrimarySmtpAddress", "");
                if (address == "")
                    return returnValue;


                IDictionaryEnumerator myEnumerator = this.distributionGroups.GetEnumerator();
                while (myEnumerator.MoveNext())
                {
                    try
                    {
                        string key = (string)myEnumerator.Key;
                        ExchangeDistributionGroup2 group = (ExchangeDistributionGroup2)myEnumerator.Value;


                        foreach (ExchangeDistributionGroupMember groupMember in group.memberList)
                        {
                            try
                            {
                                if (groupMember.primarySmtpAddress == address)
                                {
                                    returnValue.Add(key, group);
                                    break;
                                }
                            }
                            catch
                            {
                            }

                        }
                    }
                    catch
                    {
                    }
                }
            }
            catch
            {
            }

            return returnValue;
        }





        /// <summary>
        /// Does the same as assigning through the indexer. A null dictionary or null key throws and
        /// is silently ignored, leaving nothing changed.
        /// </summary>
        public static void SortedDictionaryAddOrUpdate(SortedDictionary<string, string> sd, string key, string val)
        {
            try
            {

                if (sd.ContainsKey(key))
                    sd[key] = val;
                else
                    sd.Add(key, val);
            }
            catch
            {
            }
        }

        /// <summary>
        /// A missing key is a no-op. A null dictionary or null key is swallowed by the catch.
        /// </summary>
        public static void UpdateSortedDictionaryRemove(SortedDictionary<string, string> sd, string key)
        {
            try
            {
                if (sd.ContainsKey(key))
                    sd.Remove(key);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Works in two passes. The first translates names and values into a new SortedDictionary,
        /// so rows end up ordered by display label rather than raw key. The second pass writes one
        /// two-cell row per label with pctWidth as column widths. Entries with value "" or "{}",
        /// and names translated to "", are dropped.
        /// </summary>
        public static void AddRowsToTable(Table table, SortedDictionary<string, string> rows, int[] pctWidth)
        {
            string fontName = "Calibri";
            int fontSize = 18;

            SortedDictionary<string, string> rowsLookedUp = new SortedDictionary<string, string>();

            IDictionaryEnumerator myEnumerator = rows.GetEnumerator();
            while (myEnumerator.MoveNext())
            {
                string key = (string)myEnumerator.Key;
                string val = (string)myEnumerator.Value;

                if (val == "" || val == "{}")
                    continue;


                string outName = "";
                string outVal = "";
                LookupPropertyNameAndValue(key, val, out outName, out outVal);

                if (outName == "")
                    continue;

                // Add throws ArgumentException when two raw keys translate to the same label, for
                // example "DisplayName" and "displayname" both becoming "Display Name". Nothing
                // here catches it, so the exception reaches the caller.
                rowsLookedUp.Add(outName, outVal);
            }


            IDictionaryEnumerator myEnumerator2 = rowsLookedUp.GetEnumerator();

            while (myEnumerator2.MoveNext())
            {
                string key = (string)myEnumerator2.Key;
                string val = (string)myEnumerator2.Value;

                OfficeApiUtil.AddRowToTable(table, new string[] { key, val }, Independentsoft.Office.Word.HorizontalAlignmentType.Left,
                    fontName, fontSize, false, false, pctWidth, ShadingPattern.Clear);
            }
        }

        /// <summary>
        /// Writes nothing when sd has no non-empty value under tableTag, matched
        /// case-insensitively. Otherwise it writes a paragraph of tableTagText followed by that
        /// value. It then writes a table whose columns take 25 and 75 percent of the width, with
        /// the label column shaded WhiteSmoke.
        /// </summary>
        public static void AddGenericPropertyTable(WordDocument doc, SortedDictionary<string, string> sd, string tableTag, string tableTagText, string defaultFontName)
        {
            string tableTitle = GetDictionaryValue(sd, tableTag, "");
            if (tableTitle == "")
                return;

            OfficeApiUtil.AddParagraph(doc, tableTagText + tableTitle, HorizontalAlignmentType.Left, defaultFontName, 20, false, true);

            Table newTable = OfficeApiUtil.GetDefaultTable();

            int[] pctWidth = new int[2];
            pctWidth[0] = 25;
            pctWidth[1] = 75;

            // The table is filled and coloured before it is appended to the document body, so the
            // rows and shading are set when it is added.
            AddRowsToTable(newTable, sd, pctWidth);

            OfficeApiUtil.SetColumnColor(newTable, 0, Color.WhiteSmoke);

            doc.Body.Add(newTable);

        }








    }
}
