namespace NetworkAssessment
{
    /// <summary>The kind of a pending Linux package update.</summary>
    public enum LinuxPatchLevels
    {
        Security,
        Update,
        Backport,
        Bugfix,
        Other
    }
}
