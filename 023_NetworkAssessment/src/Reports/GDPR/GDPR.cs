/*
 * Declares plain data-holder classes for GDPR report rows: personal data items, interest groups,
 * assets, user access, external ports, personal-data selections, application URLs, generic users
 * and information transfer. Every property is an auto-implemented public string with get and set,
 * so the classes have no validation, conversion or behaviour of their own.
 */
using System;
using System.Data.SQLite;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Util;
using System.IO.Compression;
using LumenWorks.Framework.IO.Csv;
using NLog;
using System.Data.Common;
using NetworkAssessment.Reports.GDPR;
using NetworkAssessment.Reports.GDPR.Util;

namespace NetworkAssessment.Reports.GDPR
{
    /// <summary>
    /// Each property starts as null until assigned, so a reader of an unset field gets null rather
    /// than an empty string.
    /// </summary>
    public class PersonalData
    { public string Description { get; set; }
        public string ProcessingPurpose { get; set; }
        public string IsMinimal { get; set; }
        public string IsConsent { get; set; }
        public string How { get; set; }
    }

    public class InterestGroups
    {
        public string SpecialGroups { get; set; }
        public string ByWhome { get; set; }
    }

    public class GDPRAsset
    {
        public string DeviceName { get; set; }
        public string DeviceType { get; set; }
        public string Ip {  get; set; }
        public string OperatingSystem { get; set; }
        public string Description { get; set; }
        public string Owner { get; set; }
        public string AcceptableUse { get; set; }
        public string Environment { get; set; }
        public string Backup { get; set; }
        public string DeviceClassification { get; set; }
        public string SensitiveClassification { get; set; }
    }

    public class UserAccess
    {
        public string UserName { get; set; }
        public string DisplayName { get; set; }
        /// <summary>
        /// This is text rather than bool and nothing here parses it, so the stored value is exactly
        /// the string assigned.
        /// </summary>
        public string IsPrivileged { get; set; }
        /// <summary>
        /// This is a string, not a DateTime, so sorting on it orders the text, not the point in
        /// time.
        /// </summary>
        public string LastLogin { get; set; }
        public string AccountType { get; set; }
        public string Authorised { get; set; }
        public string DomainName { get; set; }
    }

    public class ExternalPortClass
    {
        public string PortNumber { get; set; }
        public string Justification { get; set; }
        public string ProtocolSecure { get; set; }
        public string Ip { get; set; }
        public string Documented { get; set; }
    }

    /// <summary>
    /// It repeats the asset fields of GDPRAsset under other names and adds SelectedScan. Nothing
    /// converts between the two types, so copying means mapping each property by hand.
    /// </summary>
    public class PersonalDataSelection
    {
        public string DeviceName { get; set; }
        public string DeviceType { get; set; }
        public string IPAddress { get; set; }
        public string OperatingSystem { get; set; }
        public string SystemDes { get; set; }
        public string AssetOwner { get; set; }
        public string AcceptableUse { get; set; }
        public string Environment { get; set; }
        public string HasBackup { get; set; }
        public string DeviceClass { get; set; }
        public string SensitiveInfo { get; set; }
        public string SelectedScan { get; set; }
    }

    public class SecuringApps
    {
        public string URL { get; set; }
        public string Protocol { get; set; }
        public string IsAuthenticated { get; set; }
    }

    public class GenericUser
    {
        public string UserName { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Computer { get; set; }
        public string Ip { get; set; }
    }
    public class InfoTransfer
    {
        public string Agreement { get; set; }
        public string Defined { get; set; }
    }
}
