/*
 * Holds the bracketed marker strings that the style classes use as placeholder keys, such as the
 * name markers passed to FixUnreadableText, plus an integer TOLERANCE of 10.
 */
namespace NetworkAssessment.style
{
    public class StyleConstants
    {
        public const string MINORNAME = "[MINORNAME]";
        public const string MAJORNAME = "[MAJORNAME]";
        public const string PREPAREDBY = "[PREPAREDBY]";
        public const string PREPAREDFOR = "[PREPAREDFOR]";
        public const string REPORTDATE = "[REPORTDATE]";
        public const string DISCLAIMER = "[DISCLAIMER]";
        public const string SCANDATE = "[SCANDATE]";
        public const string PBLOCAL = "[PBLOCAL]";
        public const string PFLOCAL = "[PFLOCAL]";
        public const int TOLERANCE = 10;
    }
}
