namespace NetworkAssessment
{
    /// <summary>
    /// Lookups written on the category string itself, as in category._getstring("S59", "Computer Name").
    /// </summary>
    public static class IL8NStringExtensions
    {
        public static string _getstring(this string category, string formid, string defaultString)
        {
            return IL8N.IL8NHelper._getstring(category, formid, defaultString);
        }
    }
}
