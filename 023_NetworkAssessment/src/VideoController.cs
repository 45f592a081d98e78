namespace NetworkAssessment
{
    /// <summary>A display adapter of a scanned computer.</summary>
    public class VideoController
    {
        public string name = "";
        public string caption = "";
    }
}
