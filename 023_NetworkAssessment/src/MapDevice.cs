namespace NetworkAssessment
{
    /// <summary>A device placed on a site map (AssessmentData.mapDevices).</summary>
    public class MapDevice
    {
    }
}
