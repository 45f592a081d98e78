namespace NetworkAssessment.style
{
    /// <summary>IDs of the cover-page strings (report title, "Prepared for:", confidentiality note).</summary>
    public enum TitleCode
    {
        S1,
        S2,
        S3
    }
}
