/*
 * Holds text fields describing an operating system install, each starting as an empty string, as a
 * Diffable type matched on Manufacturer and OsVersion. Only SystemDir carries a DataMember
 * attribute, so under DataContract serialization it is the only member written. The others are
 * plain properties over private fields.
 */
using System.Runtime.Serialization;
using ProtoBuf;

namespace NetworkAssessment
{
    [System.Serializable]
    [DataContractAttribute(Name = "OperatingSystem", Namespace = "http://schemas.vendor.example")]
    public class OperatingSystem : Diffable
    {
        [DataMemberAttribute] public string SystemDir { get; set; }

        public string WindowsDir
        {
            get => windowsDir;
            set => windowsDir = value;
        }

        public string VirtualMemory
        {
            get => virtualMemory;
            set => virtualMemory = value;
        }

        public string InstallDate
        {
            get => installDate;
            set => installDate = value;
        }

        public string DepAvailable
        {
            get => depAvailable;
            set => depAvailable = value;
        }

        public string PaeEnabled
        {
            get => paeEnabled;
            set => paeEnabled = value;
        }

        public string OsArchitecture
        {
            get => osArchitecture;
            set => osArchitecture = value;
        }

        public string Caption
        {
            get => caption;
            set => caption = value;
        }

        public string Dep
        {
            get => dep;
            set => dep = value;
        }

        public string Manufacturer
        {
            get => manufacturer;
            set => manufacturer = value;
        }

        public string OsVersion
        {
            get => osVersion;
            set => osVersion = value;
        }

        private string depAvailable = string.Empty;
        private string paeEnabled = string.Empty;
        private string osArchitecture = string.Empty;
        private string caption = string.Empty;
        private string dep = string.Empty;
        private string manufacturer = string.Empty;
        private string osVersion = string.Empty;
        private string windowsDir = string.Empty;
        private string virtualMemory = string.Empty;
        private string installDate = string.Empty;

        /// <summary>
        /// SystemDir is an auto-property, so it is the only one set here. The rest take their empty
        /// default from the field initializers.
        /// </summary>
        public OperatingSystem() { SystemDir = string.Empty; }

        /// <summary>
        /// Returns the property names this Diffable type is matched on, so two instances with the
        /// same manufacturer and version are paired even if other fields differ.
        /// </summary>
        public override string[] GetMatchProperties()
        {
            return new[] {"Manufacturer", "OsVersion"};
        }
    }
}
