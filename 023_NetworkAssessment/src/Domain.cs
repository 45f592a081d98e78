/*
 * Holds the inventory gathered for one domain: lists of controllers, computers, users, service
 * accounts, groups, services, OUs, DNS records, printers, Exchange servers, time servers and group
 * policies, plus its FSMO roles and password settings. Every list starts empty, so callers can add
 * to them without creating them first. The lookup helpers search only the Computers list and
 * return the first computer that fits. A computer can be found by an entry in its comma-separated
 * IpAddresses string, or by a hostname matched against the first label of its name. Boolean flags
 * record which optional data sets were loaded, and Name is the property returned for Diffable
 * matching.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace NetworkAssessment
{
    [Serializable()]
    [DataContract(Namespace = "http://www.evlatro.com", Name = "Domain")]
    public class Domain : Diffable
    {
        /// <summary>
        /// These flags start false and nothing in this class sets them, so the code that loads the
        /// data must set them.
        /// </summary>
        public bool haveOuMapping = false;
        public bool haveLogonEvents = false;
        public bool haveLogonEventFailures = false;

        /// <summary>
        /// Holds TimeSpan.Zero until a value is assigned.
        /// </summary>
        private TimeSpan maxPwdAge;
        public TimeSpan MaxPwdAge
        {
            get { return maxPwdAge; }
            set { maxPwdAge = value; }
        }

        /// <summary>
        /// Name is the only member marked DataMember, so a DataContract serializer writes just this
        /// member of the class.
        /// </summary>
        [DataMember]
        public string Name { get; set; }
        /// <summary>
        /// Starts as an empty string rather than null.
        /// </summary>
        public string shortName = "";

        private List<FsmoRole> fsmoRoles = new List<FsmoRole>();
        public List<FsmoRole> FsmoRoles
        {
            get { return fsmoRoles; }
            set { fsmoRoles = value; }
        }

        private List<Computer> controllers = new List<Computer>();
        public List<Computer> Controllers
        {
            get { return controllers; }
            set { controllers = value; }
        }

        /// <summary>
        /// The lookup methods below read this backing field, so a list assigned through the setter
        /// is the one they search.
        /// </summary>
        private List<Computer> computers = new List<Computer>();
        public List<Computer> Computers
        {
            get { return computers; }
            set { computers = value; }
        }

        private List<User> users = new List<User>();
        public List<User> Users
        {
            get { return users; }
            set { users = value; }
        }

        private List<Service> services = new List<Service>();
        public List<Service> Services
        {
            get { return services; }
            set { services = value; }
        }

        private List<Group> groups = new List<Group>();
        public List<Group> Groups
        {
            get { return groups; }
            set { groups = value; }
        }

        /// <summary>
        /// Holds User objects kept apart from Users; nothing here links the two lists.
        /// </summary>
        private List<User> serviceAccounts = new List<User>();
        public List<User> ServiceAccounts
        {
            get { return serviceAccounts; }
            set { serviceAccounts = value; }
        }

        private List<Ou> ous = new List<Ou>();
        public List<Ou> Ous
        {
            get { return ous; }
            set { ous = value; }
        }

        public List<PasswordSetting> passwordSettings = new List<PasswordSetting>();


        public List<DnsRecord> DnsCRecords = new List<DnsRecord>();
        public List<DnsRecord> DnsNSRecords = new List<DnsRecord>();
        public List<DnsRecord> DnsRecords = new List<DnsRecord>();

        private List<Printer> printers = new List<Printer>();
        public List<Printer> Printers
        {
            get { return printers; }
            set { printers = value; }
        }

        private List<ExchangeServer> exchangeServers = new List<ExchangeServer>();
        public List<ExchangeServer> ExchangeServers
        {
            get { return exchangeServers; }
            set { exchangeServers = value; }
        }

        private List<TimeServer> timeServers = new List<TimeServer>();
        internal List<TimeServer> TimeServers
        {
            get { return timeServers; }
            set { timeServers = value; }
        }

        private List<GroupPolicy> groupPolicies = new List<GroupPolicy>();
        public List<GroupPolicy> GroupPolicies
        {
            get { return groupPolicies; }
            set { groupPolicies = value; }
        }

        public Computer GetComputerByIp(string ip)
        {
            Computer existingComputer = null;
            foreach (Computer newComputer in computers)
            {
                int index = newComputer.IpAddresses.IndexOf(ip);
                if (index < 0)
                {
                    continue;
                }
                bool atEnd = index + ip.Length == newComputer.IpAddresses.Length;
                if (!atEnd)
                {
                    if (index + ip.Length < newComputer.IpAddresses.Length)
                    {
                        atEnd = newComputer.IpAddresses[index + ip.Length] == ',';
                    }
                }
                if (index >= 0 && atEnd)
                {
                    existingComputer = newComputer;
                    break;
                }
            }
            return existingComputer;
        }

        /// <summary>
        /// Compares names case-insensitively, either exactly or as the leading label, so "srv01"
        /// finds "SRV01.corp.local" but not "srv012.corp.local".
        /// </summary>
        public Computer GetComputerByHostname(string hostname)
        {
            Computer existingComputer = null;
            hostname = hostname.ToLower();
            foreach (Computer newComputer in computers)
            {
                string name = newComputer.Name.ToLower();
                if (name == hostname)
                {
                    existingComputer = newComputer;
                    break;
                }
                else if (name.StartsWith(hostname + "."))
                {
                    existingComputer = newComputer;
                    break;
                }
            }
            return existingComputer;
        }

        public override string[] GetMatchProperties()
        {
            return new string[] { "Name" };
        }

        /// <summary>
        /// Returns true when any computer has an IP entry equal to ip, ignoring case, or a first
        /// name label equal to the first label of hostname. A null or empty argument skips that
        /// test, so if both are empty the result is false.
        /// </summary>
        public bool HaveIpOrHostname(string ip, string hostname)
        {
            foreach (Computer computer in computers)
            {
                if (!string.IsNullOrEmpty(ip))
                {
                    string[] ips = computer.IpAddresses.Split(new char[] { ',' });
                    foreach (string computerIp in ips)
                    {
                        if (computerIp.ToLower() == ip.ToLower())
                            return true;
                    }
                }

                if (!string.IsNullOrEmpty(hostname))
                {
                    string[] hostnameParts = hostname.ToLower().Split(new char[] { '.' });
                    string[] computerHostnameParts = computer.Name.ToLower().Split(new char[] { '.' });

                    // Only the labels before the first dot are compared, so "web1.a.com" and
                    // "WEB1.b.com" count as the same host.
                    if (hostnameParts[0] == computerHostnameParts[0])  // Equal hostnames
                        return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns the list of computers, not a count. A computer is included when runDate is no
        /// more than 30 days after its parsed LastLogin. For example, a login 10 days before
        /// runDate is kept and one 31 days before is dropped.
        /// </summary>
        public List<Computer> GetComputersWithinThirtyDaysCount(DateTime runDate) {
            List<Computer> listOfComputers = new List<Computer>();
            foreach (var computer in Computers) {
                try {
                    // The parse follows the current culture; a LastLogin that cannot be parsed
                    // throws, and the catch below skips that computer.
                    DateTime creationDate = DateTime.Parse(computer.LastLogin);
                    // This tests runDate, not the login, so any run date before the year 2000
                    // returns an empty list.
                    if (runDate.Year < 2000) {
                        continue;
                    }
                    if(runDate <= creationDate.AddDays(30)) {
                        listOfComputers.Add(computer);
                    }
                } catch (Exception) {
                }
            }
            return listOfComputers;
        }


    }
}
