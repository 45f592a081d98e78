/*
 * Protobuf-net contracts for per-user directory data. UserDomain groups User records per domain,
 * and each User may carry a UserDetail that bundles an Overview, a LoginHistory of per-computer
 * logon tallies, share access rows and group memberships. IssueData is a standalone text entry
 * with a mitigation flag. Dates, flags and counts are all stored as strings, so nothing here
 * validates their format. ProtoMember numbers are wire tags and must stay fixed to read earlier
 * data.
 */
using NetworkAssessment.Openvas.OpenVas7;
using ProtoBuf;
using System;
using System.Collections.Generic;

namespace NetworkAssessment.Reports.Portal.DataExplore
{
    [ProtoContract]
    public class IssueData
    {
        [ProtoMember(1)]
        public string InfoString { get; set; }
        [ProtoMember(2)]
        public bool IsMitigated { get; set; }
    }

    [ProtoContract]
    public class UserDomain
    {
        [ProtoMember(1)]
        public string DomainName { get; set; }
        /// <summary>
        /// DomainUsers starts empty rather than null, unlike the list properties in UserDetail and
        /// LoginHistory.
        /// </summary>
        [ProtoMember(2)]
        public List<User> DomainUsers = new List<User>();
    }

    [ProtoContract]
    public class User
    {
        [ProtoMember(1)]
        public string Domain { get; set; }
        [ProtoMember(2)]
        public string Name { get; set; }
        [ProtoMember(3)]
        public string DisplayName { get; set; }
        [ProtoMember(4)]
        public string First { get; set; }
        [ProtoMember(5)]
        public string Last { get; set; }
        [ProtoMember(6)]
        public string LastLogin { get; set; }
        /// <summary>
        /// Active and Enabled are separate text fields, and nothing here ties them to each other or
        /// to LastLogin.
        /// </summary>
        [ProtoMember(7)]
        public string Active { get; set; }
        [ProtoMember(8)]
        public string Enabled { get; set; }
        /// <summary>
        /// UserDetail is optional and stays null unless set, so code reading a User must check it.
        /// </summary>
        [ProtoMember(9)]
        public UserDetail UserDetail { get; set; }
    }

    [ProtoContract]
    public class UserDetail
    {

        [ProtoMember(1)]
        public Overview Overview { get; set; }
        [ProtoMember(2)]
        public LoginHistory LoginHistory { get; set; }
        [ProtoMember(3)]
        public List<UserShares> Shares { get; set; }
        [ProtoMember(4)]
        public List<Group> Groups { get; set; }
    }

    [ProtoContract]
    public class Overview
    {
        /// <summary>
        /// Domain, Name and LastLogin repeat fields of User but are stored independently, so the
        /// two copies can disagree.
        /// </summary>
        [ProtoMember(1)]
        public string Domain { get; set; }

        [ProtoMember(2)]
        public string Name { get; set; }
        [ProtoMember(3)]
        public string LastLogin { get; set; }

        [ProtoMember(4)]
        public string LastLoginTimestamp { get; set; }
        [ProtoMember(5)]
        public string DistinguishedName { get; set; }
        [ProtoMember(6)]
        public string PasswordLastSet { get; set; }

        [ProtoMember(7)]
        public string PasswordExpires { get; set; }
        [ProtoMember(8)]
        public string PasswordExpiresDate { get; set; }

        [ProtoMember(9)]
        public string Access { get; set; }
    }

    [ProtoContract]
    public class LoginHistory
    {
        /// <summary>
        /// The blank lines between attributes and properties in this file don't detach an
        /// attribute; each still tags the property below it.
        /// </summary>
        [ProtoMember(1)]

        public List<LogonComputer> InteractiveLogon { get; set; }
        [ProtoMember(2)]

        public List<LogonComputer> NetworkLogon { get; set; }
        [ProtoMember(3)]

        public List<LogonComputer> RemoteLogon { get; set; }
    }

    [ProtoContract]
    public class UserShares
    {
        [ProtoMember(1)]

        public string Share { get; set; }
        [ProtoMember(2)]

        public string ShareType { get; set; }
        /// <summary>
        /// Share permission columns are strings, unlike the bool flags of Premissions for shared
        /// printers.
        /// </summary>
        [ProtoMember(3)]

        public string FullControl { get; set; }
        [ProtoMember(4)]

        public string Change { get; set; }
        [ProtoMember(5)]

        public string Read { get; set; }

        [ProtoMember(6)]

        public string FileSystemPermissions { get; set; }
    }

    [ProtoContract]
    public class LogonComputer
    {
        [ProtoMember(1)]

        public string ComputerName { get; set; }
        /// <summary>
        /// Each suffix (30, 7, 24) has a Success and a Failed field, all stored as strings.
        /// </summary>
        [ProtoMember(2)]

        public string Success30 { get; set; }
        [ProtoMember(3)]

        public string Failed30 { get; set; }
        [ProtoMember(4)]

        public string Success7 { get; set; }
        [ProtoMember(5)]

        public string Failed7 { get; set; }
        [ProtoMember(6)]

        public string Success24 { get; set; }
        [ProtoMember(7)]

        public string Failed24 { get; set; }
    }

    [ProtoContract]
    public class Group
    {
        [ProtoMember(1)]
        public string GroupName { get; set; }
        [ProtoMember(2)]

        public string OU { get; set; }

        [ProtoMember(3)]

        public string Type { get; set; }
    }
}
