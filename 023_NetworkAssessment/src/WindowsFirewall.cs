namespace NetworkAssessment
{
    /// <summary>The Windows Firewall state of a computer per profile, as the scan's "true"/"false" text.</summary>
    public class WindowsFirewall
    {
        public string Installed { get; set; } = "";
        public string DomainSettingOn { get; set; } = "";
        public string PrivateSettingOn { get; set; } = "";
        public string PublicSettingOn { get; set; } = "";
        public string GroupPolicyDetected { get; set; } = "";
        public string GroupPolicyDomainOn { get; set; } = "";
        public string GroupPolicyStandardOn { get; set; } = "";
    }
}
