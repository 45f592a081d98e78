namespace ComplianceMonitor.Core.Models
{
    /// <summary>
    /// Defines the roles of Active Directory domain members.
    /// </summary>
    public enum ActiveDirectoryDomainRole
    {
        Unknown = -1,
        StandaloneWorkstation,
        MemberWorkstation,
        StandaloneServer,
        MemberServer,
        BackupDomainController,
        PrimaryDomainController,
    }
}
