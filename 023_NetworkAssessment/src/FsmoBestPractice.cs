namespace NetworkAssessment
{
    /// <summary>Where an FSMO role should sit: one holder per domain, or one for the whole forest.</summary>
    public enum FsmoBestPractice
    {
        DomainSpecific,
        ForestWide
    }
}
