namespace NetworkAssessment.SQLite.Data
{
    public partial class AssessmentData
    {
        /// <summary>The platform argument of IsUnsupportedOffice: 0 for Windows, 1 for Mac.</summary>
        public enum ComputerIsMac
        {
            Windows = 0,
            Mac = 1
        }
    }
}
