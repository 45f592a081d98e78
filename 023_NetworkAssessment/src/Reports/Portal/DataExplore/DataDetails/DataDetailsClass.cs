/*
 * Protobuf-net contracts for domain data: DNS name lookups, Active Directory devices, printers and
 * group membership. Printers is the root of a three-level tree: it splits printers by source (WMI,
 * SNMP, shared), then by domain through the Domain* wrappers, then into per-printer records.
 * Shared printers also carry per-group permission rows. GroupDetails splits members into enabled,
 * disabled and filtered MemberList values. Each ProtoMember number is the field's wire tag, so
 * changing or reusing one breaks reading earlier serialized data, while renaming a member does
 * not.
 */
using NetworkAssessment.Util;
using ProtoBuf;
using System;
using System.Collections.Generic;

namespace NetworkAssessment.Reports.Portal.DataExplore.DataDetails
{
    [ProtoContract]
    public class DNSDetails
    {
        [ProtoMember(1)]
        public string IpAddress { get; set; }
        [ProtoMember(2)]
        public string Hostname { get; set; }
    }

    [ProtoContract]
    public class ADDevices
    {
        [ProtoMember(1)]
        public string IpAddress { get; set; }
        [ProtoMember(2)]
        public string ComputerName { get; set; }
        [ProtoMember(3)]
        public string Port { get; set; }
        [ProtoMember(4)]
        public string Type { get; set; }
    }

    [ProtoContract]
    public class Printers
    {
        /// <summary>
        /// These initialized lists mean a new Printers never holds null collections, unlike the
        /// Domain* classes below, whose list properties start null until assigned.
        /// </summary>
        [ProtoMember(1)]
        public List<DomainWMIPrinters> WMI = new List<DomainWMIPrinters>();

        [ProtoMember(2)]
        public List<DomainSNMPPrinters> SNMP = new List<DomainSNMPPrinters>();

        [ProtoMember(3)]
        public List<DomainSharedPrinters> Shared = new List<DomainSharedPrinters>();
    }

    [ProtoContract]
    public class WMIPrinters
    {
        [ProtoMember(1)]
        public string PrinterName { get; set; }
        [ProtoMember(2)]
        public string Location { get; set; }
        [ProtoMember(3)]
        public string DomainName { get; set; }
        [ProtoMember(4)]
        public List<string> AccessPoints { get; set; }
        /// <summary>
        /// Unlike SNMPPrinters, a WMI printer can list several addresses and several access points.
        /// </summary>
        [ProtoMember(5)]
        public List<string> IpAddress { get; set; }

    }

    [ProtoContract]
    public class DomainWMIPrinters
    {
        [ProtoMember(1)]
        public string DomainName { get; set; }
        /// <summary>
        /// TotalPrinters is stored separately, and nothing here derives it from the WMI list, so it
        /// can differ from WMI.Count unless set from it.
        /// </summary>
        [ProtoMember(2)]
        public int TotalPrinters { get; set; }
        [ProtoMember(3)]
        public List<WMIPrinters> WMI { get; set; }
    }

    [ProtoContract]
    public class SNMPPrinters
    {
        [ProtoMember(1)]
        public string IpAddress { get; set; }
        [ProtoMember(2)]
        public string PrinterName { get; set; }
        [ProtoMember(3)]
        public string HostName { get; set; }
        [ProtoMember(4)]
        public string DomainName { get; set; }
    }

    [ProtoContract]
    public class DomainSNMPPrinters
    {
        [ProtoMember(1)]
        public string DomainName { get; set; }
        [ProtoMember(2)]
        public int TotalPrinters { get; set; }
        [ProtoMember(3)]
        public List<SNMPPrinters> SNMP { get; set; }
    }

    [ProtoContract]
    public class SharedPrinters
    {
        [ProtoMember(1)]
        public string PrinterName { get; set; }
        [ProtoMember(2)]
        public string Path { get; set; }
        /// <summary>
        /// One Premissions row per user or group, each with three independent bool flags.
        /// </summary>
        [ProtoMember(3)]
        public List<Premissions> UserGroupPermissions { get; set; }
    }
    [ProtoContract]
    public class Premissions
    {
        [ProtoMember(1)]
        public string UserGroupName { get; set; }
        [ProtoMember(2)]
        public bool FullControl { get; set; }
        [ProtoMember(3)]
        public bool Change { get; set; }
        [ProtoMember(4)]
        public bool Read { get; set; }
    }
    [ProtoContract]
    public class DomainSharedPrinters
    {
        [ProtoMember(1)]
        public string DomainName { get; set; }
        [ProtoMember(2)]
        public int TotalPrinters { get; set; }
        [ProtoMember(3)]
        public List<SharedPrinters> Shared { get; set; }
    }

    [ProtoContract]
    public class GroupDetails
    {
        [ProtoMember(1)]
        public string GroupName { get; set; }

        [ProtoMember(2)]
        public string Path { get; set; }
        /// <summary>
        /// Counts are held as strings here and in MemberList.Total, so they are not checked against
        /// the sizes of the lists.
        /// </summary>
        [ProtoMember(3)]
        public string TotalMember { get; set; }
        [ProtoMember(4)]
        public MemberList EnabledMembers { get; set; }
        [ProtoMember(5)]
        public MemberList DisabledMembers { get; set; }
        [ProtoMember(6)]
        public MemberList FilteredMembers { get; set; }
        [ProtoMember(7)]
        public string Description { get; set; }
    }

    [ProtoContract]
    public class MemberList
    {
        [ProtoMember(1)]
        public string Total { get; set; }

        /// <summary>
        /// Members starts as an empty list, so an instance built without setting it has zero
        /// members rather than null.
        /// </summary>
        [ProtoMember(2)]
        public List<string> Members = new List<string>();
    }
}
