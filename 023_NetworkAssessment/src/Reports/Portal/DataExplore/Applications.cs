/*
 * Protocol Buffers contracts for the data-explore report: a DomainComputer groups Computers rows
 * under one domain name, and each Computers row can carry a ComputerDetail that nests system
 * profile, disks, endpoint security, patches, license keys, shares, printers, applications,
 * listening ports and users. The ProtoMember numbers, not the property names or their order,
 * identify each field on the wire, so renumbering or reusing one makes previously serialized data
 * read into the wrong members.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace NetworkAssessment.Reports.Portal.DataExplore
{
    [ProtoContract]
    public class Applications
    {
        [ProtoMember(1)]
        public string Name { get; set; }
        [ProtoMember(2)]
        public string Domain { get; set; }
        [ProtoMember(3)]
        public string Version { get; set; }
        /// <summary>
        /// Computers here is a single string, not a list of the Computers type declared below.
        /// </summary>
        [ProtoMember(4)]
        public string Computers { get; set; }
    }

    [ProtoContract]
    public class DomainComputer
    {
        [ProtoMember(1)]
        public string DomainName { get; set; }
        /// <summary>
        /// A public field rather than a property, initialised to an empty list so callers can Add
        /// without a null check; protobuf-net adds deserialized items to this existing list.
        /// </summary>
        [ProtoMember(2)]
        public List<Computers> DomainComputers = new List<Computers>();
    }

    [ProtoContract]
    public class Computers
    {
        [ProtoMember(1)]
        public string Domain { get; set; }
        [ProtoMember(2)]
        public string Name { get; set; }
        [ProtoMember(3)]
        public string IPAddress { get; set; }
        [ProtoMember(4)]
        public string OS { get; set; }
        [ProtoMember(5)]
        public string Active { get; set; }
        [ProtoMember(6)]
        public string LastLogin { get; set; }
        /// <summary>
        /// Nested message that is null unless set, so readers must check it before drilling into
        /// System, Disk and the rest.
        /// </summary>
        [ProtoMember(7)]
        public ComputerDetail ComputerDetail { get; set; }
        [ProtoMember(8)]
        public bool HasEnabledAccess { get; set; }
    }
    
    [ProtoContract]
    public class ComputerDetail
    {
        [ProtoMember(1)]
        public ComputerSystem System { get; set; }
        [ProtoMember(2)]
        public ComputerDisk Disk { get; set; }
        [ProtoMember(3)]
        public EndpointSecurity EndpointSecurity { get; set; }
        [ProtoMember(4)]
        public PatchStatus PatchStatus { get; set; }
        [ProtoMember(5)]
        public LicenseKeys LicenseKeys { get; set; }
        [ProtoMember(6)]
        public Shares SharedConnected { get; set; }
        [ProtoMember(7)]
        public ConnectedPrinters ConnectedPrinters { get; set; }
        [ProtoMember(8)]
        public ComputerApplication Apps { get; set; }
        [ProtoMember(9)]
        public ComputerListeningPorts ListeningPorts { get; set; }
        [ProtoMember(10)]
        public ComputerUsers Users { get; set; }
        /// <summary>
        /// Reuses the patch record type from the Windows patch report, so any change to that
        /// struct's contract also changes this message.
        /// </summary>
        [ProtoMember(11)]
        public List<NetworkAssessment.Reports.NetworkAssessmentReports.WindowsPatchReport2.PatchStruct> Patch { get; set; }
    }

    [ProtoContract]
    public class ComputerSystem
    {
        [ProtoMember(1)]
        public NetworkInformation Info { get; set; }
        [ProtoMember(2)]
        public SystemProfile Profile { get; set; }
    }

    [ProtoContract]
    public class NetworkInformation
    {        
        [ProtoMember(1)]
        public string DNSName { get; set; }
        [ProtoMember(2)]
        public string IPAddress { get; set; }
        [ProtoMember(3)]
        public string LastADChecking { get; set; }
        [ProtoMember(4)]
        public string NoneDetected { get; set; }
    }

    [ProtoContract]
    public class SystemProfile
    {        
        [ProtoMember(1)]
        public string OS { get; set; }
        [ProtoMember(2)]
        public string WindowsKey { get; set; }
        [ProtoMember(3)]
        public string Manufacturer { get; set; }
        [ProtoMember(4)]
        public string ServiceTag { get; set; }
        [ProtoMember(5)]
        public string CPU { get; set; }
        [ProtoMember(6)]
        public string RAM { get; set; }
        /// <summary>
        /// Both dictionaries are string-to-string maps and, unlike the list field on
        /// DomainComputer, they start null.
        /// </summary>
        [ProtoMember(7)]
        public Dictionary<string, string> ComputerMemoryBank { get; set; }
        [ProtoMember(8)]
        public Dictionary<string, string> ComputerDisk { get; set; }
    }

    [ProtoContract]
    public class ComputerDisk
    {        
        /// <summary>
        /// Drives starts null; in protobuf-net an empty list and a null one serialize the same way,
        /// so the difference is lost on a round trip.
        /// </summary>
        [ProtoMember(1)]
        public List<ComputerDriver> Drives { get; set; }
    }
}
