namespace NetworkAssessment
{
    /// <summary>Text clean-up before XML from a scan is parsed.</summary>
    public static class NetworkAssessmentUtil
    {
        /// <summary>The text without the characters XML 1.0 forbids (control characters other than tab, CR and LF).</summary>
        public static string CleanXml(string xml)
        {
            return global::Utility.MyUtility.CleanInvalidXmlChars(xml);
        }
    }
}
