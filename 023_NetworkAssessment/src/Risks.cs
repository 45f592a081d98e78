/*
 * Decides from free-text OS descriptions whether a machine is past end of support, in extended
 * support, or in its final supported year, and combines those verdicts with disk,
 * protection-product, firewall, patch-assessment and listening-port data into an additive risk
 * score. The OS tests are ordered if/else-if chains of substring matches on uppercased text, where
 * the first matching branch wins and then compares the supplied time with a midnight-UTC deadline
 * from the date fields or the release dictionaries. Each of the three scoring methods fills a
 * label-to-weight dictionary and returns the sum of its values. The methods only read the static
 * tables.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Data;
using System.Data.SqlClient;
using NetworkAssessment.Util;
using NetworkAssessment.SQLite.Data;

namespace NetworkAssessment
{
    /// <summary>
    /// Every member is static, so callers use the class without an instance; the date fields and
    /// dictionaries below are the deadlines that all the OS checks and scoring methods read.
    /// </summary>
    public class Risks
    {
        /// <summary>
        /// Read only by IsUnsupportedMacVersion: a parsed major version below this value is
        /// reported unsupported and one equal or above is supported, so raising it marks more Mac
        /// versions as out of support.
        /// </summary>
        public const int EarliestSupportedMacOsMajorVersion = 14;

        #region YoY OS support change 2025

        /// <summary>
        /// Each field is midnight UTC of the date spelled in its name as year, month, day. Checks
        /// use strict &gt; or &lt;, so a deadline counts as passed only once the clock is after
        /// that midnight. DateTime comparison looks at ticks and ignores Kind, so the local
        /// DateTime.Now passed by the scoring methods is compared as if it were UTC. These fields
        /// must stay above the dictionaries, because static initializers run in textual order and a
        /// dictionary built first would capture default(DateTime) values.
        /// </summary>
        internal static readonly DateTime D20140408 = new DateTime(2014, 4, 8, 0, 0, 0, DateTimeKind.Utc);
        internal static readonly DateTime D20150714 = new DateTime(2015, 7, 14, 0, 0, 0, DateTimeKind.Utc);
        internal static readonly DateTime D20160112 = new DateTime(2016, 1, 12, 0, 0, 0, DateTimeKind.Utc);
        internal static readonly DateTime D20170411 = new DateTime(2017, 4, 11, 0, 0, 0, DateTimeKind.Utc);
        internal static readonly DateTime D20170509 = new DateTime(2017, 5, 9, 0, 0, 0, DateTimeKind.Utc);
        internal static readonly DateTime D20171010 = new DateTime(2017,10, 10, 0, 0, 0, DateTimeKind.Utc);
        internal static readonly DateTime D20180410 = new DateTime(2018, 4, 10, 0, 0, 0, DateTimeKind.Utc);
        internal static readonly DateTime D20181009 = new DateTime(2018,10, 09, 0, 0, 0, DateTimeKind.Utc);
        internal static readonly DateTime D20190108 = new DateTime(2019, 1, 08, 0, 0, 0, DateTimeKind.Utc);
        internal static readonly DateTime D20190409 = new DateTime(2019, 4, 09, 0, 0, 0, DateTimeKind.Utc);
        internal static readonly DateTime D20191008 = new DateTime(2019,10,08, 0, 0, 0, DateTimeKind.Utc);
        internal static readonly DateTime D20191112 = new DateTime(2019,11,12, 0, 0, 0, DateTimeKind.Utc);
        internal static readonly DateTime D20200114 = new DateTime(2020, 1, 14, 0, 0, 0, DateTimeKind.Utc);
        internal static readonly DateTime D20201013 = new DateTime(2020,10,13, 0, 0, 0, DateTimeKind.Utc);
        internal static readonly DateTime D20201110 = new DateTime(2020,11,10, 0, 0, 0, DateTimeKind.Utc);
        internal static readonly DateTime D20201208 = new DateTime(2020,12,08, 0, 0, 0, DateTimeKind.Utc);
        internal static readonly DateTime D20210511 = new DateTime(2021, 5, 11, 0, 0, 0, DateTimeKind.Utc);
        internal static readonly DateTime D20211012 = new DateTime(2021,10,12, 0, 0, 0, DateTimeKind.Utc);
        internal static readonly DateTime D20211214 = new DateTime(2021,12,14, 0, 0, 0, DateTimeKind.Utc);
        internal static readonly DateTime D20220112 = new DateTime(2022, 1, 12, 0, 0, 0, DateTimeKind.Utc);
        internal static readonly DateTime D20220510 = new DateTime(2022, 5,10, 0, 0, 0, DateTimeKind.Utc);
        internal static readonly DateTime D20221213 = new DateTime(2022,12,13, 0, 0, 0, DateTimeKind.Utc);
        internal static readonly DateTime D20230110 = new DateTime(2023, 1, 10, 0, 0, 0, DateTimeKind.Utc);
        internal static readonly DateTime D20230509 = new DateTime(2023, 5, 09, 0, 0, 0, DateTimeKind.Utc);
        internal static readonly DateTime D20230613 = new DateTime(2023, 6, 13, 0, 0, 0, DateTimeKind.Utc);
        internal static readonly DateTime D20230711 = new DateTime(2023, 7, 11, 0, 0, 0, DateTimeKind.Utc);
        internal static readonly DateTime D20230731 = new DateTime(2023, 7, 31, 0, 0, 0, DateTimeKind.Utc);
        internal static readonly DateTime D20231010 = new DateTime(2023,10, 10, 0, 0, 0, DateTimeKind.Utc);
        internal static readonly DateTime D20231031 = new DateTime(2023,10, 31, 0, 0, 0, DateTimeKind.Utc);
        internal static readonly DateTime D20231231 = new DateTime(2023,12, 31, 0, 0, 0, DateTimeKind.Utc);
        internal static readonly DateTime D20240109 = new DateTime(2024, 1, 09, 0, 0, 0, DateTimeKind.Utc);
        internal static readonly DateTime D20240110 = new DateTime(2024, 1, 10, 0, 0, 0, DateTimeKind.Utc);
        internal static readonly DateTime D20240513 = new DateTime(2024, 5, 13, 0, 0, 0, DateTimeKind.Utc);
        internal static readonly DateTime D20240611 = new DateTime(2024, 6, 11, 0, 0, 0, DateTimeKind.Utc);
        internal static readonly DateTime D20240711 = new DateTime(2024, 7, 11, 0, 0, 0, DateTimeKind.Utc);
        internal static readonly DateTime D20240731 = new DateTime(2024, 7, 31, 0, 0, 0, DateTimeKind.Utc);
        internal static readonly DateTime D20241008 = new DateTime(2024,10, 08, 0, 0, 0, DateTimeKind.Utc);
        internal static readonly DateTime D20241014 = new DateTime(2024,10, 14, 0, 0, 0, DateTimeKind.Utc);
        internal static readonly DateTime D20241031 = new DateTime(2024,10, 31, 0, 0, 0, DateTimeKind.Utc);
        internal static readonly DateTime D20241126 = new DateTime(2024,11, 26, 0, 0, 0, DateTimeKind.Utc);
        internal static readonly DateTime D20241128 = new DateTime(2024,11, 28, 0, 0, 0, DateTimeKind.Utc);
        internal static readonly DateTime D20241215 = new DateTime(2024,12, 15, 0, 0, 0, DateTimeKind.Utc);
        internal static readonly DateTime D20241231 = new DateTime(2024,12, 31, 0, 0, 0, DateTimeKind.Utc);
        internal static readonly DateTime D20250118 = new DateTime(2025, 1, 18, 0, 0, 0, DateTimeKind.Utc);
        internal static readonly DateTime D20250430 = new DateTime(2025, 4, 30, 0, 0, 0, DateTimeKind.Utc);
        internal static readonly DateTime D20250513 = new DateTime(2025, 5, 13, 0, 0, 0, DateTimeKind.Utc);
        internal static readonly DateTime D20250527 = new DateTime(2025, 5, 27, 0, 0, 0, DateTimeKind.Utc);
        internal static readonly DateTime D20250610 = new DateTime(2025, 6, 10, 0, 0, 0, DateTimeKind.Utc);
        internal static readonly DateTime D20250701 = new DateTime(2025, 7, 1, 0, 0, 0, DateTimeKind.Utc);
        internal static readonly DateTime D20250711 = new DateTime(2025, 7, 11, 0, 0, 0, DateTimeKind.Utc);
        internal static readonly DateTime D20250831 = new DateTime(2025, 8, 31, 0, 0, 0, DateTimeKind.Utc);
        internal static readonly DateTime D20251013 = new DateTime(2025,10,13, 0, 0, 0, DateTimeKind.Utc);
        internal static readonly DateTime D20251014 = new DateTime(2025,10,14, 0, 0, 0, DateTimeKind.Utc);
        internal static readonly DateTime D20251110 = new DateTime(2025,11,10, 0, 0, 0, DateTimeKind.Utc);
        internal static readonly DateTime D20251111 = new DateTime(2025,11,11, 0, 0, 0, DateTimeKind.Utc);
        internal static readonly DateTime D20251128 = new DateTime(2025,11,28, 0, 0, 0, DateTimeKind.Utc);
        internal static readonly DateTime D20251209 = new DateTime(2025,12, 9, 0, 0, 0, DateTimeKind.Utc);
        internal static readonly DateTime D20251215 = new DateTime(2025,12,15, 0, 0, 0, DateTimeKind.Utc);
        internal static readonly DateTime D20251231 = new DateTime(2025,12,31, 0, 0, 0, DateTimeKind.Utc);
        internal static readonly DateTime D20260110 = new DateTime(2026, 1, 10, 0, 0, 0, DateTimeKind.Utc);
        internal static readonly DateTime D20260118 = new DateTime(2026, 1, 18, 0, 0, 0, DateTimeKind.Utc);
        internal static readonly DateTime D20260430 = new DateTime(2026, 4, 30, 0, 0, 0, DateTimeKind.Utc);
        internal static readonly DateTime D20260513 = new DateTime(2026, 5, 13, 0, 0, 0, DateTimeKind.Utc);
        internal static readonly DateTime D20260519 = new DateTime(2026, 5, 19, 0, 0, 0, DateTimeKind.Utc);
        internal static readonly DateTime D20260527 = new DateTime(2026, 5, 27, 0, 0, 0, DateTimeKind.Utc);
        internal static readonly DateTime D20260531 = new DateTime(2026, 5, 31, 0, 0, 0, DateTimeKind.Utc);
        internal static readonly DateTime D20260602 = new DateTime(2026, 6, 2, 0, 0, 0, DateTimeKind.Utc);
        internal static readonly DateTime D20260610 = new DateTime(2026, 6, 10, 0, 0, 0, DateTimeKind.Utc);
        internal static readonly DateTime D20260701 = new DateTime(2026, 7, 1, 0, 0, 0, DateTimeKind.Utc);
        internal static readonly DateTime D20260831 = new DateTime(2026, 8, 31, 0, 0, 0, DateTimeKind.Utc);
        internal static readonly DateTime D20261012 = new DateTime(2026,10,12, 0, 0, 0, DateTimeKind.Utc);
        internal static readonly DateTime D20261013 = new DateTime(2026,10,13, 0, 0, 0, DateTimeKind.Utc);
        internal static readonly DateTime D20261031 = new DateTime(2026,10,31, 0, 0, 0, DateTimeKind.Utc);
        internal static readonly DateTime D20261110 = new DateTime(2026,11,10, 0, 0, 0, DateTimeKind.Utc);
        internal static readonly DateTime D20261124 = new DateTime(2026,11,24, 0, 0, 0, DateTimeKind.Utc);
        internal static readonly DateTime D20261130 = new DateTime(2026,11,30, 0, 0, 0, DateTimeKind.Utc);
        internal static readonly DateTime D20261209 = new DateTime(2026,12, 9, 0, 0, 0, DateTimeKind.Utc);
        internal static readonly DateTime D20270111 = new DateTime(2027, 1, 11, 0, 0, 0, DateTimeKind.Utc);
        internal static readonly DateTime D20270314 = new DateTime(2027, 3, 14, 0, 0, 0, DateTimeKind.Utc);
        internal static readonly DateTime D20270519 = new DateTime(2027, 5, 19, 0, 0, 0, DateTimeKind.Utc);
        internal static readonly DateTime D20270524 = new DateTime(2027, 5, 24, 0, 0, 0, DateTimeKind.Utc);
        internal static readonly DateTime D20270531 = new DateTime(2027, 5, 31, 0, 0, 0, DateTimeKind.Utc);
        internal static readonly DateTime D20270602 = new DateTime(2027, 6, 2, 0, 0, 0, DateTimeKind.Utc);
        internal static readonly DateTime D20270630 = new DateTime(2027, 6, 30, 0, 0, 0, DateTimeKind.Utc);
        internal static readonly DateTime D20271010 = new DateTime(2027,10,10, 0, 0, 0, DateTimeKind.Utc);
        internal static readonly DateTime D20271012 = new DateTime(2027,10,12, 0, 0, 0, DateTimeKind.Utc);
        internal static readonly DateTime D20271031 = new DateTime(2027,10,31, 0, 0, 0, DateTimeKind.Utc);
        internal static readonly DateTime D20271122 = new DateTime(2027,11,22, 0, 0, 0, DateTimeKind.Utc);
        internal static readonly DateTime D20271124 = new DateTime(2027,11,24, 0, 0, 0, DateTimeKind.Utc);
        internal static readonly DateTime D20271130 = new DateTime(2027,11,30, 0, 0, 0, DateTimeKind.Utc);
        internal static readonly DateTime D20280108 = new DateTime(2028, 1, 8, 0, 0, 0, DateTimeKind.Utc);
        internal static readonly DateTime D20280109 = new DateTime(2028, 1, 9, 0, 0, 0, DateTimeKind.Utc);
        internal static readonly DateTime D20280313 = new DateTime(2028, 3, 13, 0, 0, 0, DateTimeKind.Utc);
        internal static readonly DateTime D20280314 = new DateTime(2028, 3, 14, 0, 0, 0, DateTimeKind.Utc);
        internal static readonly DateTime D20280524 = new DateTime(2028, 5, 24, 0, 0, 0, DateTimeKind.Utc);
        internal static readonly DateTime D20280531 = new DateTime(2028, 5, 31, 0, 0, 0, DateTimeKind.Utc);
        internal static readonly DateTime D20280630 = new DateTime(2028, 6, 30, 0, 0, 0, DateTimeKind.Utc);
        internal static readonly DateTime D20281010 = new DateTime(2028,10,10, 0, 0, 0, DateTimeKind.Utc);
        internal static readonly DateTime D20281122 = new DateTime(2028,11,22, 0, 0, 0, DateTimeKind.Utc);
        internal static readonly DateTime D20290101 = new DateTime(2029, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        internal static readonly DateTime D20290109 = new DateTime(2029, 1, 9, 0, 0, 0, DateTimeKind.Utc);
        internal static readonly DateTime D20290313 = new DateTime(2029, 3, 13, 0, 0, 0, DateTimeKind.Utc);
        internal static readonly DateTime D20290531 = new DateTime(2029, 5, 31, 0, 0, 0, DateTimeKind.Utc);
        internal static readonly DateTime D20290630 = new DateTime(2029, 6, 30, 0, 0, 0, DateTimeKind.Utc);
        internal static readonly DateTime D20300101 = new DateTime(2030, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        internal static readonly DateTime D20300430 = new DateTime(2030, 4, 30, 0, 0, 0, DateTimeKind.Utc);
        /// <summary>
        /// Order among the date fields themselves does not matter, since no date field reads
        /// another; only their position above the dictionaries matters.
        /// </summary>
        internal static readonly DateTime D20310430 = new DateTime(2031, 4, 30, 0, 0, 0, DateTimeKind.Utc);
        internal static readonly DateTime D20300531 = new DateTime(2030, 5, 31, 0, 0, 0, DateTimeKind.Utc);
        internal static readonly DateTime D20300630 = new DateTime(2030, 6, 30, 0, 0, 0, DateTimeKind.Utc);
        internal static readonly DateTime D20300731 = new DateTime(2030, 7, 31, 0, 0, 0, DateTimeKind.Utc);
        internal static readonly DateTime D20310731 = new DateTime(2031, 7, 31, 0, 0, 0, DateTimeKind.Utc);

        /// <summary>
        /// Maps a release identifier, as it appears after " VERSION " in uppercased OS text, to the
        /// date after which that release is unsupported; read by IsOsUnsupported and
        /// IsWin10HomeAndProUnsupported. The dictionary uses the default case-sensitive comparer,
        /// so keys must stay uppercase, such as "22H2", to match the uppercased text. A release
        /// with no entry is never reported unsupported through the version path.
        /// </summary>
        public static Dictionary<string, DateTime> Windows10HomeProProEducationVersionEoLDateDict = new Dictionary<string, DateTime>() {
                                                                                                                                {"22H2", D20251014},
                                                                                                                                {"21H2", D20230613},
                                                                                                                                {"21H1", D20221213},
                                                                                                                                {"20H2", D20220510},
                                                                                                                                {"2004", D20211214},
                                                                                                                                {"1909", D20210511},
                                                                                                                                {"1903", D20201208},
                                                                                                                                {"1809", D20201110},
                                                                                                                                {"1803", D20191112},
                                                                                                                                {"1709", D20190409},
                                                                                                                                {"1703", D20181009},
                                                                                                                                {"1607", D20180410},
                                                                                                                                {"1511", D20171010},
                                                                                                                                {"1507", D20170509}
                                                                                                                               };
        /// <summary>
        /// Same shape as the Windows 10 Home/Pro table, for text containing " 11". Each entry in
        /// the one-year-left table below is dated exactly one year before the matching entry here,
        /// for example 24H2 at 2025-10-13 there and 2026-10-13 here, so the warning window closes
        /// on the deadline itself.
        /// </summary>
        public static Dictionary<string, DateTime> Windows11HomeProProEducationVersionEoLDateDict = new Dictionary<string, DateTime>() {
                                                                                                                                {"26H1", D20280314},
                                                                                                                                {"25H2", D20271012},
                                                                                                                                {"24H2", D20261013},
                                                                                                                                {"23H2", D20251111},
                                                                                                                                {"22H2", D20241008},
                                                                                                                                {"21H2", D20231010},
                                                                                                                               };

        /// <summary>
        /// Deadlines for text naming Enterprise, or Education without "PRO". It has the same keys
        /// as the Home/Pro table, but several dates fall later, for example 21H2 ends after
        /// 2024-06-11 here versus 2023-06-13 there.
        /// </summary>
        public static Dictionary<string, DateTime> Windows10EnterpriseEducationVersionEoLDateDict = new Dictionary<string, DateTime>() {
                                                                                                                                {"22H2", D20251014},
                                                                                                                                {"21H2", D20240611},
                                                                                                                                {"21H1", D20221213},
                                                                                                                                {"20H2", D20230509},
                                                                                                                                {"2004", D20211214},
                                                                                                                                {"1909", D20220510},
                                                                                                                                {"1903", D20201208},
                                                                                                                                {"1809", D20210511},
                                                                                                                                {"1803", D20210511},
                                                                                                                                {"1709", D20201013},
                                                                                                                                {"1703", D20191008},
                                                                                                                                {"1607", D20190409},
                                                                                                                                {"1511", D20171010},
                                                                                                                                {"1507", D20170509}
                                                                                                                               };

        /// <summary>
        /// Enterprise/Education deadlines for Windows 11 releases, each close to a year after the
        /// Home/Pro one, for example 25H2 at 2028-10-10 here versus 2027-10-12. IsOsUnsupported
        /// consults this table after the Home/Pro one, so when text passes both edition tests the
        /// answer from this table is the one kept.
        /// </summary>
        public static Dictionary<string, DateTime> Windows11EnterpriseEducationVersionEoLDateDict = new Dictionary<string, DateTime>() {
                                                                                                                                {"26H1", D20290313},
                                                                                                                                {"25H2", D20281010},
                                                                                                                                {"24H2", D20271012},
                                                                                                                                {"23H2", D20261110},
                                                                                                                                {"22H2", D20251014},
                                                                                                                                {"21H2", D20241008},
                                                                                                                               };

        /// <summary>
        /// Windows 11 Home and Pro and Pro for WS and Pro for Edu versions and it's dates that it will be unsupported within 1 year
        /// </summary>
        public static Dictionary<string, DateTime> Windows11HomeProProEducationVersionOneYearLeftDateDict = new Dictionary<string, DateTime>()
                                                                                                                             {
                                                                                                                                {"26H1", D20270314},
                                                                                                                                {"25H2", D20261012},
                                                                                                                                {"24H2", D20251013},
                                                                                                                               };

        /// <summary>
        /// Windows 11 Enterprise and Education versions and it's dates that it will be unsupported within months
        /// </summary>
        public static Dictionary<string, DateTime> Windows11EnterpriseEducationVersionOneYearLeftDateDict = new Dictionary<string, DateTime>()
                                                                                                                           {
                                                                                                                                {"26H1", D20280313},
                                                                                                                                {"25H2", D20271010},
                                                                                                                                {"24H2", D20261012},
                                                                                                                                {"23H2", D20251110}
                                                                                                                            };

        /// <summary>
        /// These return true if CentOS version is unsupported.
        /// </summary>
        /// <param name="os"></param>
        /// <returns></returns>
        public static bool CentOsUnsupportedByVersion(string os)
        {
            // Each token is a space and one digit with nothing required after it, so " 7" matches
            // "release 7.9.2009" and " 1" would match any number starting with 1 after a space.
            // Only " 8" down to " 1" are listed, so text whose only release digit is 9 returns
            // false.
            string[] checkReleaseNumbers = { " 8", " 7", " 6", " 5", " 4", " 3", " 2", " 1" };

            // Null or empty text returns false, that is, not reported unsupported.
            if (string.IsNullOrEmpty(os))
                return false;
            // This exclusion has to come before the loop, because the " 1" token below would
            // otherwise match text containing " 10" and report it unsupported.
            if (os.Contains(" 10")) // ignore eol listed for rhel 10
                return false;
            // The loop returns at the first hit, and every hit gives the same answer, so list
            // order affects only speed. Example: "CentOS Linux release 7.9.2009" contains " 7" and
            // returns true.
            foreach (var rn in checkReleaseNumbers)
                if (os.Contains(rn))
                   return true;
            return false;
        }

        /// <summary>
        /// These return true if Debian version is unsupported.
        /// </summary>
        public static bool DebianUnsupportedByVersion(string os)
        {
            // The whole-number tokens need spaces on both sides, so text "Debian GNU/Linux 9 (x)"
            // matches " 9 " but "Debian 9.13" does not. The dotted forms catch point-release text
            // only for 6 and below. Releases 11, 12 and 13 are absent because IsOsUnsupported
            // dates them before it falls back to this method.
            string[] checkReleaseNumbers = { " 10 ", " 9 ", " 8 ", " 7 ", " 6 ", " 5 ", " 4 ", " 3 ", " 2 ", " 1 ",
                                             " 6.", " 5.", " 4.", " 3.", " 2.", " 1.", // This covers contract / long-term agreements, e.g. "Debian GNU/Linux 6.0 (squeeze)"
                                           };

            if (string.IsNullOrEmpty(os))
                return false;
            // The loop returns at the first token found. With no hit, text such as "Debian 12.5"
            // is reported supported, because " 12.5" contains neither " 1." nor " 2." with a space
            // directly before the digit.
            foreach (var rn in checkReleaseNumbers)
                if (os.Contains(rn))
                    return true;
            return false;
        }

        /// <summary>
        /// Fedora version unsupported after 41 (lowest supported 2024/11/26 41)
        /// </summary>
        /// <param name="os"></param>
        /// <returns></returns>
        public static bool FedoraUnsupportedByVersion(string os)
        {
            // Any exception is swallowed and leads to the final false; without one, the digit
            // parse alone decides the result.
            try
            {
                if (string.IsNullOrEmpty(os)) return false;
                // Every digit in the text is joined in order wherever it appears, so "Fedora
                // release 38" gives "38". Any other digits in the text become part of the same
                // number.
                var major = new string(os.Where(c => char.IsDigit((char)c)).ToArray());
                var majorI = 0;
                // A failed parse reports unsupported. Text with no digits yields an empty string,
                // and a digit run too long for int fails TryParse; both return true.
                if (int.TryParse(major, out majorI))
                {
                    // A major of 41 or lower is unsupported. IsOsUnsupported reaches this only
                    // after its dated " 39 " to " 48 " branches missed, so "Fedora release 41"
                    // with no trailing space lands here and returns true regardless of date, while
                    // 42 and above return false.
                    if (majorI <= 41) return true;
                }
                else return true;

            }
            catch {}

            return false;
        }

        /// <summary>
        /// RedHat version support after 9.0 / supported through 5 May 2027
        /// </summary>
        public static bool RedHatUnsupportedByVersion(string os)
        {
            try
            {
                if (string.IsNullOrEmpty(os)) return false;
                // Keeps digits and dots from the whole text, so "Red Hat release 7.9" becomes
                // "7.9", parses to 7.9 and is below 9, which makes it unsupported.
                var major = new string(os.Where(c => char.IsDigit((char)c) || c == '.').ToArray());
                var majorD = 0M;
                // decimal.TryParse reads separators by the current culture. A string with two
                // dots, such as "8.10.1", or with no digits at all fails to parse, and a failed
                // parse reports unsupported.
                if (decimal.TryParse(major, out majorD))
                {
                    // Versions of 9 and above fall through to false. IsOsUnsupported dates text
                    // containing " 9" or " 10" before it calls this method, so this mainly decides
                    // older releases.
                    if (majorD < 9) return true;
                }
                else return true;
                
            }
            catch { }
            return false;
        }

        /// <summary>
        /// OpenSuse version unsupported after 15.5 / supported to 18 November 2024
        /// </summary>
        /// <param name="os"></param>
        /// <returns></returns>
        public static bool OpenSuseUnsupportedByVersion(string os)
        {
            try
            {
                if (string.IsNullOrEmpty(os)) return false;
                var osUpper = os.ToUpper();
                // Tumbleweed text is never unsupported by version, so the method returns before
                // any number is read.
                if (osUpper.Contains("OPENSUSE") && osUpper.Contains("TUMBLEWEED")) return false;

                // Evergreen text is always unsupported, whatever number follows.
                if (osUpper.Contains("OPENSUSE") && osUpper.Contains("EVERGREEN")) return true;

                // Digits and dots come from the original text, not the uppercased copy, which
                // makes no difference to digits. For example, "openSUSE Leap 15.4" gives 15.4.
                var major = new string(os.Where(c => char.IsDigit((char)c) || c == '.').ToArray());
                var majorD = 0M;
                // As in the other version parsers, text with no digits or with more than one dot
                // fails to parse and returns true.
                if (decimal.TryParse(major, out majorD))
                {
                    // Leap at or below 15.6 is unsupported here. IsOsUnsupported dates Leap 15.5,
                    // 15.6 and 16.0 first, so in practice this catches 15.4 and older, for example
                    // 15.4 ≤ 15.6 → true.
                    if (osUpper.Contains("OPENSUSE LEAP") && majorD <= 15.6M) return true;

                    // Leap numbers of 42.1 and above are also unsupported, so only values strictly
                    // between 15.6 and 42.1, such as 16.0, pass both Leap tests.
                    if (osUpper.Contains("OPENSUSE LEAP") && majorD >= 42.1M) return true;

                    // Text with "SUSE LINUX" and a number from 9.1 through 10.1 inclusive is
                    // unsupported. Other SUSE LINUX numbers, and any text that matched no rule
                    // above, fall through to false.
                    if (osUpper.Contains("SUSE LINUX") && majorD >= 9.1M && majorD <= 10.1M) return true;
                }
                else return true;
            }
            catch { }
            return false;
        }

        /// <summary>
        /// SUSE Enterprise 12.5 through 15.8 supported till 31 Dec 2027
        /// </summary>
        /// <param name="os"></param>
        /// <returns></returns>
        public static bool SuseEnterpriseUnsupportedByVersion(string os)
        {
            try
            {
                if (string.IsNullOrEmpty(os)) return false;
                // IsOsUnsupported passes text already converted by
                // GetSuseEnterpriseReplaceSPDecimal, so "15 SP4" arrives as "15.4" and yields
                // 15.4. Unconverted text would join the service-pack digit into the number, so "15
                // SP4" would read as 154.
                var major = new string(os.Where(c => char.IsDigit((char)c) || c == '.').ToArray());
                var majorD = 0M;
                if (decimal.TryParse(major, out majorD))
                {
                    // Values strictly between 12.5 and 15.7 are unsupported, for example 15.4 →
                    // true. IsOsUnsupported dates 12.5, 15.5, 15.6, 15.7 and 16.0 before calling
                    // this method, so only the other values inside the range reach here.
                    if (majorD > 12.5M && majorD < 15.7M) return true;
                    // Everything below 12.5, such as 11.4, is unsupported. The result is that
                    // exactly 12.5, and any value of 15.7 or more, returns false.
                    if (majorD < 12.5M) return true;
                }
                else return true;

            }
            catch { }
            return false;
        }

        /// <summary>
        /// Rewrites service-pack notation into a dotted version that the substring and decimal
        /// checks can read, so "SUSE Linux Enterprise Server 15 SP6" becomes "SUSE Linux Enterprise
        /// Server 15.6". The three tests ignore case, but String.Replace is case-sensitive, so only
        /// an uppercase " SP" is replaced. Null or empty text, or text failing any test, comes back
        /// unchanged.
        /// </summary>
        public static string GetSuseEnterpriseReplaceSPDecimal(string os)
        {
            var retValue = os;
            if (!string.IsNullOrEmpty(retValue))
            {
                if (retValue.ToUpper().Contains("SUSE") && retValue.ToUpper().Contains("ENTERPRISE") && retValue.ToUpper().Contains(" SP"))
                {
                    // Every occurrence of " SP" is replaced, not only the first, so text with two
                    // such runs gets two dots.
                    retValue = retValue.Replace(" SP", ".");
                }
            }
            return retValue;
        }

        /// <summary>
        /// Ubuntu version unsupported after 23.10 / supported to 10 July 2024
        /// </summary>
        /// <param name="os"></param>
        /// <returns></returns>
        public static bool UbuntuUnsupportedByVersion(string os)
        {
            // Most tokens are a space, the year part and a dot, so any release of a listed year
            // matches, for example "Ubuntu 22.04.3 LTS" contains " 22." and returns true. 25.04
            // and 24.10 are listed exactly, and later numbers such as 25.10 or 26.04 are absent
            // and return false. IsOsUnsupported dates 26.04, 25.10, 25.04, 24.x and 23.x before
            // falling back here.
            string[] checkReleaseNumbers = {" 25.04", " 24.10",
                                            " 23.", " 22.", " 21.", " 20.", " 19.", " 18.", " 17.", " 16.", " 15.", " 14.", " 13.", " 12.", " 11.",
                                            " 10.", " 9.", " 8.", " 7.", " 6.", " 5.", " 4.", " 3.", " 2.", " 1."};

            if (string.IsNullOrEmpty(os))
                return false;
            // No exclusion like the CentOS " 10" guard is needed, because every token ends in a
            // dot: " 1." needs a dot right after the 1, so "18.04" matches " 18." but not " 1.".
            foreach (var rn in checkReleaseNumbers)
                if (os.Contains(rn))
                    return true;
            return false;
        }

        /// <summary>
        /// Returns true if OS is recognized as unsupported.
        /// </summary>
        /// <param name="os"></param>
        /// <param name="dateTimeUtcNow"></param>
        /// <returns></returns>
        public static bool IsOsUnsupported(string os, DateTime dateTimeUtcNow)
        {
            // The result starts false, and the first branch whose test matches ends the chain.
            // Text matching no branch, or matching one whose deadline has not passed, therefore
            // returns false; a later branch is never tried once an earlier one matched.
            var retValue = false;

            if (string.IsNullOrEmpty(os))
                return retValue;

            // Mac text leaves the date chain entirely. "MAC" in any case, anywhere in the text, or
            // "OS X", sends the decision to IsUnsupportedMacVersion, which compares only the
            // version number and ignores dateTimeUtcNow.
            if (os.Contains("macOS") || os.ToUpper().Contains("MAC") || os.ToUpper().Contains("OS X"))
            {
                return IsUnsupportedMacVersion(os);
            }

            var osUpper = os.ToUpper();
            // This is computed for every input, but only the dotted-version branches further down
            // read it. For text that fails the SUSE, ENTERPRISE and " SP" tests it is the original
            // string.
            var osReplaceSPWithDecimal = GetSuseEnterpriseReplaceSPDecimal(os);

            // Order matters in this first-match chain. The Stream 10 and Stream 9 tests must
            // precede the generic "CENTOS " test, which would otherwise send Stream text to
            // CentOsUnsupportedByVersion. That method returns false for both, so their deadlines
            // would never apply.
            if (osUpper.Contains("CENTOS STREAM RELEASE 10"))
            {
                // The deadline check is strict: exactly at 2030-01-01 00:00 the result is still
                // false, and any later instant gives true.
                if (dateTimeUtcNow > D20300101)
                {
                    retValue = true;
                }
            }
            else if (osUpper.Contains("CENTOS STREAM RELEASE 9"))
            {
                if (dateTimeUtcNow > D20270531)
                {
                    retValue = true;
                }
            }

            else if (osUpper.Contains("CENTOS ") && CentOsUnsupportedByVersion(os))
            {
                retValue = true;
            }

            else if (osUpper.Contains("DEBIAN") && os.Contains(" 11 "))
            {
                if (dateTimeUtcNow > D20260831)
                {
                    retValue = true;
                }
            }
            else if (osUpper.Contains("DEBIAN") && os.Contains(" 12 "))
            {
                if (dateTimeUtcNow > D20280630)
                {
                    retValue = true;
                }
            }
            else if (osUpper.Contains("DEBIAN") && os.Contains(" 13 "))
            {
                if (dateTimeUtcNow > D20300630)
                {
                    retValue = true;
                }
            }
            else if (osUpper.Contains("DEBIAN") && DebianUnsupportedByVersion(os))
            {
                retValue = true;
            }

            else if (osUpper.Contains("FEDORA") && os.Contains(" 39 "))
            {
                if (dateTimeUtcNow > D20241126)
                {
                    retValue = true;
                }
            }
            else if (osUpper.Contains("FEDORA") && os.Contains(" 40 "))
            {
                if (dateTimeUtcNow > D20250513)
                {
                    retValue = true;
                }
            }
            else if (osUpper.Contains("FEDORA") && osUpper.Contains(" 41 "))
            {
                if (dateTimeUtcNow > D20251215)
                {
                    retValue = true;
                }
            }
            else if (osUpper.Contains("FEDORA") && osUpper.Contains(" 42 "))
            {
                if (dateTimeUtcNow > D20260527)
                {
                    retValue = true;
                }
            }
            else if (osUpper.Contains("FEDORA") && osUpper.Contains(" 43 "))
            {
                if (dateTimeUtcNow > D20261209)
                {
                    retValue = true;
                }
            }
            else if (osUpper.Contains("FEDORA") && osUpper.Contains(" 44 "))
            {
                if (dateTimeUtcNow > D20270602)
                {
                    retValue = true;
                }
            }
            else if (osUpper.Contains("FEDORA") && osUpper.Contains(" 45 "))
            {
                if (dateTimeUtcNow > D20271124)
                {
                    retValue = true;
                }
            }
            else if (osUpper.Contains("FEDORA") && osUpper.Contains(" 46 "))
            {
                if (dateTimeUtcNow > D20280524)
                {
                    retValue = true;
                }
            }
            else if (osUpper.Contains("FEDORA") && osUpper.Contains(" 47 "))
            {
                if (dateTimeUtcNow > D20280524)
                {
                    retValue = true;
                }
            }
            else if (osUpper.Contains("FEDORA") && osUpper.Contains(" 48 "))
            {
                if (dateTimeUtcNow > D20281122)
                {
                    retValue = true;
                }
            }
            else if (osUpper.Contains("FEDORA") && FedoraUnsupportedByVersion(os))
            {
                retValue = true;
            }

            else if (osUpper.Contains("RED HAT") && os.Contains(" 10"))
            {
                if (dateTimeUtcNow > D20300531)
                {
                    retValue = true;
                }
            }
            else if (osUpper.Contains("RED HAT") && os.Contains(" 9"))
            {
                if (dateTimeUtcNow > D20270531)
                {
                    retValue = true;
                }
            }
            else if (osUpper.Contains("RED HAT") && RedHatUnsupportedByVersion(os))
            {
                retValue = true;
            }

            else if (osUpper.Contains("OPENSUSE LEAP") && os.Contains(" 16.0"))
            {
                if (dateTimeUtcNow > D20271031)
                {
                    retValue = true;
                }
            }
            else if (osUpper.Contains("OPENSUSE LEAP") && os.Contains(" 15.6"))
            {
                if (dateTimeUtcNow > D20260430)
                {
                    retValue = true;
                }
            }
            else if (osUpper.Contains("OPENSUSE LEAP") && os.Contains(" 15.5"))
            {
                if (dateTimeUtcNow > D20241231)
                {
                    retValue = true;
                }
            }

            else if (osReplaceSPWithDecimal.Contains(" 16.0"))
            {
                if (dateTimeUtcNow > D20271130)
                {
                    retValue = true;
                }
            }
            else if (osReplaceSPWithDecimal.Contains(" 15.7")) // SLE 15 SP7
            {
                if (dateTimeUtcNow > D20310731)
                {
                    retValue = true;
                }
            }
            else if (osReplaceSPWithDecimal.Contains(" 15.6"))
            {
                if (dateTimeUtcNow > D20251231)
                {
                    retValue = true;
                }
            }
            else if (osReplaceSPWithDecimal.Contains(" 15.5"))
            {
                if (dateTimeUtcNow > D20241231)
                {
                    retValue = true;
                }
            }
            else if (osReplaceSPWithDecimal.Contains(" 12.5"))
            {
                if (dateTimeUtcNow > D20241031)
                {
                    retValue = true;
                }
            }
            else if (osUpper.Contains("SUSE") && osUpper.Contains("ENTERPRISE") && SuseEnterpriseUnsupportedByVersion(osReplaceSPWithDecimal))
            {
                retValue = true;
            }
            else if (osUpper.Contains("SUSE") && OpenSuseUnsupportedByVersion(os))
            {
                retValue = true;
            }

            else if (osUpper.Contains("UBUNTU 26.04"))
            {
                if (dateTimeUtcNow > D20310430)
                {
                    retValue = true;
                }
            }
            else if (osUpper.Contains("UBUNTU 25.10"))
            {
                if (dateTimeUtcNow > D20260701)
                {
                    retValue = true;
                }
            }
            else if (osUpper.Contains("UBUNTU 25.04"))
            {
                if (dateTimeUtcNow > D20260118)
                {
                    retValue = true;
                }
            }
            else if (osUpper.Contains("UBUNTU 24.10"))
            {
                if (dateTimeUtcNow > D20250711)
                {
                    retValue = true;
                }
            }
            else if (osUpper.Contains("UBUNTU") && os.Contains(" 24."))
            {
                if (dateTimeUtcNow > D20290531)
                {
                    retValue = true;
                }
            }
            else if (osUpper.Contains("UBUNTU") && os.Contains(" 23."))
            {
                if (dateTimeUtcNow > D20240711)
                {
                    retValue = true;
                }
            }
            else if (osUpper.Contains("UBUNTU") && UbuntuUnsupportedByVersion(os))
            {
                retValue = true;
            }

            else if (os.IndexOf("2000") >= 0)
            {
                retValue = true;
            }
            else if (os.ToUpper().IndexOf("HPC SERVER") >= 0)
            {
                if (dateTimeUtcNow > D20190108) // https://support.microsoft.com/en-us/lifecycle/search?alpha=Windows%20Server%202008%20HPC%20Edition%20R2
                {
                    retValue = true;
                }
            }
            else if (os.ToUpper().IndexOf("SERVER 2003") >= 0)
            {
                if (dateTimeUtcNow > D20150714)
                {
                    retValue = true;
                }
            }
            else if (os.ToUpper().IndexOf("SERVER 2008") >= 0)
            {
                if (dateTimeUtcNow > D20200114)
                {
                    retValue = true;
                }
            }
            else if (os.ToUpper().Contains("WINDOWS SERVER") && os.ToUpper().Contains("2008"))
            {
                if (dateTimeUtcNow > D20200114)
                {
                    retValue = true;
                }
            }
            else if (os.IndexOf("XP") >= 0)
            {
                if (dateTimeUtcNow > D20140408)
                {
                    retValue = true;
                }
            }
            else if (os.ToUpper().IndexOf("VISTA") >= 0)
            {
                if (dateTimeUtcNow > D20170411)
                {
                    retValue = true;
                }
            }
            else if (os.ToUpper().Contains("WINDOWS 7"))
            {
                if (dateTimeUtcNow > D20200114)
                {
                    retValue = true;
                }
            }
            else if (osUpper.Contains("WINDOWS 8.1"))
            {
                if (dateTimeUtcNow > D20230110)
                {
                    retValue = true;
                }
            }
            else if (osUpper.Contains("WINDOWS 8"))
            {
                if (dateTimeUtcNow > D20160112)
                {
                    retValue = true;
                }
            }
            else if (os.ToUpper().Contains("WINDOWS") && os.ToUpper().Contains("SMALL BUSINESS SERVER 2011"))
            {
                if (dateTimeUtcNow > D20200114)
                {
                    retValue = true;
                }
            }
            else if (os.ToUpper().Contains("WINDOWS") && os.ToUpper().Contains("SERVER 2012"))
            {
                if (dateTimeUtcNow > D20231010)
                {
                    retValue = true;
                }
            }
            else if (os.ToUpper().Contains("WINDOWS") && os.ToUpper().Contains("SERVER 2016"))
            {
                if (dateTimeUtcNow > D20270111)
                {
                    retValue = true;
                }
            }
            else if (os.ToUpper().Contains("WINDOWS") && os.ToUpper().Contains("SERVER 2019"))
            {
                if (dateTimeUtcNow > D20290109)
                {
                    retValue = true;
                }
            }
            else if (os.ToUpper().Contains("WINDOWS") &&
                     os.ToUpper().Contains(" 10") &&
                     os.ToUpper().Contains(" LTSB") &&
                     os.ToUpper().Contains(" ENTERPRISE"))
            {
                if (os.ToUpper().Contains("2015"))
                {
                    if (dateTimeUtcNow > D20251014)
                    {
                        retValue = true;
                    }
                }
                else if (os.ToUpper().Contains("2016"))
                {
                    if (dateTimeUtcNow > D20261013)
                    {
                        retValue = true;
                    }
                }
            }
            else if (os.ToUpper().Contains("WINDOWS") &&
                     os.ToUpper().Contains(" 10") &&
                     os.ToUpper().Contains(" LTSC"))
            {
                if (dateTimeUtcNow > D20290109)
                {
                    retValue = true;
                }
            }
            else if (os.ToUpper().Contains("WINDOWS") &&
                     os.ToUpper().Contains(" 10") &&
                     os.ToUpper().Contains(" Version ".ToUpper()))
            {
                var splitTok = new string[] { " Version ".ToUpper() };
                var components = os.ToUpper().Split(splitTok, StringSplitOptions.None);
                var version = "";
                // The branch condition guarantees that " VERSION " occurs, so Split returns at
                // least two parts and components[1] exists. If the token appears twice, only the
                // text between the two occurrences is used.
                if (components.Length > 0)
                {
                    version = components[1];
                    if (!string.IsNullOrEmpty(version))
                    {
                        // The Home/Pro and Enterprise/Education tests are separate ifs, not
                        // else-if. Text matching both runs both lookups, and the second assignment
                        // replaces the first. Text with "PRO EDUCATION" already passes the "PRO"
                        // test.
                        if (os.ToUpper().Contains("HOME") || os.ToUpper().Contains("PRO") || os.ToUpper().Contains("PRO EDUCATION"))
                        {
                            if (Windows10HomeProProEducationVersionEoLDateDict.ContainsKey(version))
                            {
                                retValue = IsWin10HomeAndProUnsupported(version, dateTimeUtcNow);
                            }
                        }

                        // Education counts here only without "PRO", so Pro Education stays on the
                        // Home/Pro table. "ENTERPRISE" does not contain "PRO", so Enterprise text
                        // skips the first lookup.
                        if (os.ToUpper().Contains("ENTERPRISE") || (os.ToUpper().Contains("EDUCATION") && !os.ToUpper().Contains("PRO")))
                        {
                            if (Windows10EnterpriseEducationVersionEoLDateDict.ContainsKey(version))
                            {
                                retValue = IsWin10EnterpriseEducationUnsupported(version, dateTimeUtcNow);
                            }
                        }
                    }
                }
            }
            else if (os.ToUpper().Contains("WINDOWS") &&
                     os.ToUpper().Contains(" 11") &&
                     os.ToUpper().Contains(" Version ".ToUpper()))
            {
                var splitTok = new string[] { " Version ".ToUpper() };
                var components = os.ToUpper().Split(splitTok, StringSplitOptions.None);
                var version = "";
                if (components.Length > 0)
                {
                    version = components[1];
                    if (!string.IsNullOrEmpty(version))
                    {
                        if (os.ToUpper().Contains("HOME") || os.ToUpper().Contains("PRO") || os.ToUpper().Contains("PRO EDUCATION"))
                        {
                            if (Windows11HomeProProEducationVersionEoLDateDict.ContainsKey(version))
                            {
                                retValue = IsWin11HomeAndProUnsupported(version, dateTimeUtcNow);
                            }
                        }

                        if (os.ToUpper().Contains("ENTERPRISE") || (os.ToUpper().Contains("EDUCATION") && !os.ToUpper().Contains("PRO")))
                        {
                            if (Windows11EnterpriseEducationVersionEoLDateDict.ContainsKey(version))
                            {
                                retValue = IsWin11EnterpriseEducationUnsupported(version, dateTimeUtcNow);
                            }
                        }
                    }
                }
            }

            return retValue;
        }

        /// <summary>
        /// Tests, ignoring case, that the text names both "WINDOWS" and "HOME". There is no
        /// empty-text guard here, so ToUpper is called directly on os.
        /// </summary>
        public static bool IsOsWindowsHome(string os)
        {
            var retValue = false;
            var osUp = os.ToUpper();
            if (osUp.Contains("WINDOWS") &&  osUp.Contains("HOME"))
            {
                retValue = true;
            }
            return retValue;
        }

        /// <summary>
        /// Returns true for Pro Education text too, since only "WINDOWS" and "EDUCATION" are
        /// required.
        /// </summary>
        public static bool IsOsWindowsEducation(string os)
        {
            var retValue = false;
            var osUp = os.ToUpper();
            if (osUp.Contains("WINDOWS") && osUp.Contains("EDUCATION"))
            {
                retValue = true;
            }
            return retValue;
        }

        /// <summary>
        /// Looks up a release id such as "22H2" and returns true only when dateTimeUtcNow is
        /// strictly after its deadline; null, empty or unknown ids return false. The lookup is
        /// case-sensitive, so direct callers must pass the uppercase form, while IsOsUnsupported
        /// uppercases before calling. Example: "22H2" at 2025-10-15 is after 2025-10-14, so the
        /// result is true.
        /// </summary>
        public static bool IsWin10HomeAndProUnsupported(string osReleaseId, DateTime dateTimeUtcNow)
        {
            var retValue = false;

            if (!string.IsNullOrEmpty(osReleaseId))
            {
                if (Windows10HomeProProEducationVersionEoLDateDict.ContainsKey(osReleaseId))
                {
                    var eolDate = Windows10HomeProProEducationVersionEoLDateDict[osReleaseId];
                    if (dateTimeUtcNow > eolDate)
                    {
                        retValue = true;
                    }
                }

            }

            return retValue;
        }

        /// <summary>
        /// Same lookup against the Windows 11 Home/Pro table. For example, "23H2" at exactly
        /// 2025-11-11 00:00 is not strictly after its deadline and returns false; one tick later
        /// returns true.
        /// </summary>
        public static bool IsWin11HomeAndProUnsupported(string osReleaseId, DateTime dateTimeUtcNow)
        {
            var retValue = false;

            if (!string.IsNullOrEmpty(osReleaseId))
            {
                if (Windows11HomeProProEducationVersionEoLDateDict.ContainsKey(osReleaseId))
                {
                    var eolDate = Windows11HomeProProEducationVersionEoLDateDict[osReleaseId];
                    if (dateTimeUtcNow > eolDate)
                    {
                        retValue = true;
                    }
                }

            }

            return retValue;
        }

        /// <summary>
        /// Same lookup against the Windows 10 Enterprise/Education table. For example, "21H2" turns
        /// true after 2024-06-11, a year later than under the Home/Pro table.
        /// </summary>
        public static bool IsWin10EnterpriseEducationUnsupported(string osReleaseId, DateTime dateTimeUtcNow)
        {
            var retValue = false;

            if (!string.IsNullOrEmpty(osReleaseId))
            {
                if (Windows10EnterpriseEducationVersionEoLDateDict.ContainsKey(osReleaseId))
                {
                    var eolDate = Windows10EnterpriseEducationVersionEoLDateDict[osReleaseId];
                    if (dateTimeUtcNow > eolDate)
                    {
                        retValue = true;
                    }
                }

            }

            return retValue;
        }

        /// <summary>
        /// Same lookup against the Windows 11 Enterprise/Education table. For example, "22H2" turns
        /// true after 2025-10-14.
        /// </summary>
        public static bool IsWin11EnterpriseEducationUnsupported(string osReleaseId, DateTime dateTimeUtcNow)
        {
            var retValue = false;

            if (!string.IsNullOrEmpty(osReleaseId))
            {
                if (Windows11EnterpriseEducationVersionEoLDateDict.ContainsKey(osReleaseId))
                {
                    var eolDate = Windows11EnterpriseEducationVersionEoLDateDict[osReleaseId];
                    if (dateTimeUtcNow > eolDate)
                    {
                        retValue = true;
                    }
                }

            }

            return retValue;
        }

        /// <summary>
        /// Reads the one-year-left table, whose date marks the start of the final year, and
        /// IsOneYearLeft accepts only times strictly inside that date plus one year. Example:
        /// "24H2" starts 2025-10-13, so 2026-03-01 → true and 2026-10-13 → false. 23H2 and older
        /// have no entry and always return false.
        /// </summary>
        public static bool IsWin11HomeAndProOneYearLeft(string osReleaseId, DateTime dateTimeUtcNow)
        {
            var retValue = false;

            if (!string.IsNullOrEmpty(osReleaseId))
            {
                if (Windows11HomeProProEducationVersionOneYearLeftDateDict.ContainsKey(osReleaseId))
                {
                    var eolDate = Windows11HomeProProEducationVersionOneYearLeftDateDict[osReleaseId];
                    if (IsOneYearLeft(dateTimeUtcNow, eolDate))
                    {
                        retValue = true;
                    }
                }

            }

            return retValue;
        }

        /// <summary>
        /// Applies the same window logic to the Enterprise/Education one-year table. For example,
        /// "23H2" runs from 2025-11-10 to 2026-11-10. At exactly 2026-11-10 00:00 both this and
        /// IsWin11EnterpriseEducationUnsupported return false, since one needs &lt; and the other
        /// &gt;.
        /// </summary>
        public static bool IsWin11EnterpriseEducationOneYearLeft(string osReleaseId, DateTime dateTimeUtcNow)
        {
            var retValue = false;

            if (!string.IsNullOrEmpty(osReleaseId))
            {
                if (Windows11EnterpriseEducationVersionOneYearLeftDateDict.ContainsKey(osReleaseId))
                {
                    var eolDate = Windows11EnterpriseEducationVersionOneYearLeftDateDict[osReleaseId];
                    if (IsOneYearLeft(dateTimeUtcNow, eolDate))
                    {
                        retValue = true;
                    }
                }

            }

            return retValue;
        }






        /// <summary>
        /// Returns true if OS is recognized as in extended support.
        /// </summary>
        /// <param name="os"></param>
        /// <param name="dateTimeUtcNow"></param>
        /// <returns></returns>
        public static bool IsOsInExtendedSupport(string os, DateTime dateTimeUtcNow)
        {
            var OS = os;
            var retValue = false;
            if (string.IsNullOrEmpty(os))
                return retValue;
            // Mac text is never in extended support. The "MAC" test matches that letter run
            // anywhere in the uppercased text.
            if (OS.ToUpper().Contains("MACOS") || OS.ToUpper().Contains("MAC"))
                return retValue;
            // Only Windows Server 2016 and 2019 and Windows 10 LTSB/LTSC text can be in extended
            // support, and all other text returns false. Each window ends on the same deadline
            // IsOsUnsupported uses, for example Server 2016 from 2022-01-12 to 2027-01-11.
            if (OS.ToUpper().Contains("WINDOWS") &&
                 OS.ToUpper().Contains("SERVER 2016"))
            {
                // Both bounds are exclusive. At exactly 2027-01-11 00:00 both this and
                // IsOsUnsupported are false; one tick later only IsOsUnsupported is true.
                if (Between(dateTimeUtcNow, D20220112, D20270111))
                {
                    retValue = true;
                }
            }
            else if (OS.ToUpper().Contains("WINDOWS") &&
                     OS.ToUpper().Contains("SERVER 2019"))
            {
                if (Between(dateTimeUtcNow, D20240110, D20290109))
                {
                    retValue = true;
                }
            }
            else if (OS.ToUpper().Contains("WINDOWS") &&
                     OS.ToUpper().Contains(" 10") &&
                     OS.ToUpper().Contains(" LTSB") &&
                     OS.ToUpper().Contains(" ENTERPRISE"))
            {
                // LTSB 2015 is in extended support from 2020-10-13 to 2025-10-14 and LTSB 2016
                // from 2021-10-12 to 2026-10-13. Text naming neither year returns false.
                if (OS.ToUpper().Contains("2015"))
                {
                    if (Between(dateTimeUtcNow, D20201013, D20251014))
                    {
                        retValue = true;
                    }
                }
                else if (OS.ToUpper().Contains("2016"))
                {
                    if (Between(dateTimeUtcNow, D20211012, D20261013))
                    {
                        retValue = true;
                    }
                }
            }
            else if (OS.ToUpper().Contains("WINDOWS") &&
                     OS.ToUpper().Contains(" 10") &&
                     OS.ToUpper().Contains(" LTSC"))
            {
                // Every LTSC text shares the window from 2024-01-09 to 2029-01-09, ending on the
                // LTSC deadline in IsOsUnsupported.
                if (Between(dateTimeUtcNow, D20240109, D20290109))
                {
                    retValue = true;
                }
            }
            return retValue;
        }

        public static bool Between(DateTime dateTimeUtcNow, DateTime startUtc, DateTime endUtc)
        {
            // This is an open interval: true only when strictly after startUtc and strictly before
            // endUtc, so either endpoint returns false. If startUtc is not earlier than endUtc,
            // the result is always false.
            return dateTimeUtcNow > startUtc && dateTimeUtcNow < endUtc;
        }

        /// <summary>
        /// Returns true if between current date time and +1 year
        /// </summary>
        /// <param name="dateTimeUtcNow"></param>
        /// <param name="startUtc"></param>
        /// <returns></returns>
        public static bool IsOneYearLeft(DateTime dateTimeUtcNow, DateTime startUtc)
        {
            // The window runs from startUtc to startUtc plus one calendar year, with both ends
            // excluded. Callers pass the start of the warning period, one year before the
            // deadline, so the window closes on the deadline. AddYears maps 29 February to 28
            // February.
            var endUtc = startUtc.AddYears(1);
            return dateTimeUtcNow > startUtc && dateTimeUtcNow < endUtc;
        }

        /// <summary>
        /// Return true if this version of OS has one year left before unsupported
        /// </summary>
        /// <param name="os"></param>
        /// <param name="dateTimeUtcNow"></param>
        /// <returns></returns>
        public static bool IsOsOneYearLeft(string os, DateTime dateTimeUtcNow)
        {
            // Mirrors the dated branches of IsOsUnsupported, passing each one the start of its
            // final year, so the result is true only during that year. Text with no dated branch
            // here returns false, for example plain CentOS, Fedora 39, Windows 10 version text,
            // older Windows, or anything only the fallback tests handle.
            var retValue = false;

            if (string.IsNullOrEmpty(os))
                return retValue;

            var osUpper = os.ToUpper();
            var osReplaceSPWithDecimal = GetSuseEnterpriseReplaceSPDecimal(os);

            // Mac text never gets a final-year warning. The "MAC" test already covers "MACOS".
            if (os.ToUpper().Contains("MACOS") || os.ToUpper().Contains("MAC"))
                return retValue;

            // Example: the start date is 2029-01-01, so at 2029-06-01 this returns true. After
            // 2030-01-01 IsOsUnsupported reports the OS instead, and exactly at that instant
            // neither method does.
            if (osUpper.Contains("CENTOS STREAM RELEASE 10"))
            {
                if (IsOneYearLeft(dateTimeUtcNow, D20290101))
                {
                    retValue = true;
                }
            }
            else if (osUpper.Contains("CENTOS STREAM RELEASE 9"))
            {
                if (IsOneYearLeft(dateTimeUtcNow, D20260531))
                {
                    retValue = true;
                }
            }
            else if (osUpper.Contains("DEBIAN") && os.Contains(" 11 "))
            {
                if (IsOneYearLeft(dateTimeUtcNow, D20250831))
                {
                    retValue = true;
                }
            }
            else if (osUpper.Contains("DEBIAN") && os.Contains(" 12 "))
            {
                if (IsOneYearLeft(dateTimeUtcNow, D20270630))
                {
                    retValue = true;
                }
            }
            else if (osUpper.Contains("DEBIAN") && os.Contains(" 13 "))
            {
                if (IsOneYearLeft(dateTimeUtcNow, D20290630))
                {
                    retValue = true;
                }
            }
            else if (osUpper.Contains("FEDORA") && osUpper.Contains(" 40 "))
            {
                if (IsOneYearLeft(dateTimeUtcNow, D20240513))
                {
                    retValue = true;
                }
            }
            else if (osUpper.Contains("FEDORA") && osUpper.Contains(" 41 "))
            {
                if (IsOneYearLeft(dateTimeUtcNow, D20241215))
                {
                    retValue = true;
                }
            }
            else if (osUpper.Contains("FEDORA") && osUpper.Contains(" 42 "))
            {
                if (IsOneYearLeft(dateTimeUtcNow, D20250527))
                {
                    retValue = true;
                }
            }
            else if (osUpper.Contains("FEDORA") && osUpper.Contains(" 43 "))
            {
                if (IsOneYearLeft(dateTimeUtcNow, D20251209))
                {
                    retValue = true;
                }
            }
            else if (osUpper.Contains("FEDORA") && osUpper.Contains(" 44 "))
            {
                if (IsOneYearLeft(dateTimeUtcNow, D20260602))
                {
                    retValue = true;
                }
            }
            else if (osUpper.Contains("FEDORA") && osUpper.Contains(" 45 "))
            {
                if (IsOneYearLeft(dateTimeUtcNow, D20261124))
                {
                    retValue = true;
                }
            }
            else if (osUpper.Contains("FEDORA") && osUpper.Contains(" 46 "))
            {
                if (IsOneYearLeft(dateTimeUtcNow, D20270524))
                {
                    retValue = true;
                }
            }
            else if (osUpper.Contains("FEDORA") && osUpper.Contains(" 47 "))
            {
                if (IsOneYearLeft(dateTimeUtcNow, D20270524))
                {
                    retValue = true;
                }
            }
            else if (osUpper.Contains("FEDORA") && osUpper.Contains(" 48 "))
            {
                if (IsOneYearLeft(dateTimeUtcNow, D20271122))
                {
                    retValue = true;
                }
            }
            else if (osUpper.Contains("RED HAT") && os.Contains(" 10"))
            {
                if (IsOneYearLeft(dateTimeUtcNow, D20290531))
                {
                    retValue = true;
                }
            }
            else if (osUpper.Contains("RED HAT") && os.Contains(" 9"))
            {
                if (IsOneYearLeft(dateTimeUtcNow, D20260531))
                {
                    retValue = true;
                }
            }
            else if (osUpper.Contains("OPENSUSE LEAP") && os.Contains(" 16.0"))
            {
                if (IsOneYearLeft(dateTimeUtcNow, D20261031))
                {
                    retValue = true;
                }
            }
            else if (osUpper.Contains("OPENSUSE LEAP") && os.Contains(" 15.6"))
            {
                if (IsOneYearLeft(dateTimeUtcNow, D20250430))
                {
                    retValue = true;
                }
            }
            else if (osUpper.Contains("OPENSUSE LEAP") && os.Contains(" 15.5"))
            {
                if (IsOneYearLeft(dateTimeUtcNow, D20231231))
                {
                    retValue = true;
                }
            }

            else if (osReplaceSPWithDecimal.Contains(" 16.0"))
            {
                if (IsOneYearLeft(dateTimeUtcNow, D20261130))
                {
                    retValue = true;
                }
            }
            else if (osReplaceSPWithDecimal.Contains(" 15.7")) // SLE 15 SP7
            {
                if (IsOneYearLeft(dateTimeUtcNow, D20300731))
                {
                    retValue = true;
                }
            }
            else if (osReplaceSPWithDecimal.Contains(" 15.6"))
            {
                if (IsOneYearLeft(dateTimeUtcNow, D20241231))
                {
                    retValue = true;
                }
            }
            else if (osReplaceSPWithDecimal.Contains(" 15.5"))
            {
                if (IsOneYearLeft(dateTimeUtcNow, D20231231))
                {
                    retValue = true;
                }
            }
            else if (osReplaceSPWithDecimal.Contains(" 12.5"))
            {
                if (IsOneYearLeft(dateTimeUtcNow, D20231031))
                {
                    retValue = true;
                }
            }
            else if (osUpper.Contains("UBUNTU 26.04"))
            {
                if (IsOneYearLeft(dateTimeUtcNow, D20300430))
                {
                    retValue = true;
                }
            }
            else if (osUpper.Contains("UBUNTU 25.10"))
            {
                if (IsOneYearLeft(dateTimeUtcNow, D20250701))
                {
                    retValue = true;
                }
            }
            else if (osUpper.Contains("UBUNTU 25.04"))
            {
                if (IsOneYearLeft(dateTimeUtcNow, D20250118))
                {
                    retValue = true;
                }
            }
            else if (osUpper.Contains("UBUNTU 24.10"))
            {
                if (IsOneYearLeft(dateTimeUtcNow, D20240711))
                {
                    retValue = true;
                }
            }
            else if (osUpper.Contains("UBUNTU") && os.Contains(" 24."))
            {
                if (IsOneYearLeft(dateTimeUtcNow, D20280531))
                {
                    retValue = true;
                }
            }
            else if (osUpper.Contains("UBUNTU") && os.Contains(" 23."))
            {
                if (IsOneYearLeft(dateTimeUtcNow, D20230711))
                {
                    retValue = true;
                }
            }
            else if (os.ToUpper().Contains("WINDOWS") &&
                     os.ToUpper().Contains("SERVER 2016"))
            {
                // Here the start is 2026-01-10, so the window ends at 2027-01-10, one day before
                // the 2027-01-11 unsupported deadline.
                if (IsOneYearLeft(dateTimeUtcNow, D20260110))
                {
                    retValue = true;
                }
            }
            else if (os.ToUpper().Contains("WINDOWS") &&
                     os.ToUpper().Contains("SERVER 2019"))
            {
                // Here the start is 2028-01-08, so the window ends at 2029-01-08, one day before
                // the 2029-01-09 unsupported deadline.
                if (IsOneYearLeft(dateTimeUtcNow, D20280108))
                {
                    retValue = true;
                }
            }
            else if (os.ToUpper().Contains("WINDOWS") &&
                     os.ToUpper().Contains(" 10") &&
                     os.ToUpper().Contains(" LTSB") &&
                     os.ToUpper().Contains(" ENTERPRISE"))
            {
                // LTSB windows end exactly on their deadlines: 2015 from 2024-10-14 to 2025-10-14
                // and 2016 from 2025-10-13 to 2026-10-13.
                if (os.ToUpper().Contains("2015"))
                {
                    if (IsOneYearLeft(dateTimeUtcNow, D20241014))
                    {
                        retValue = true;
                    }
                }
                else if (os.ToUpper().Contains("2016"))
                {
                    if (IsOneYearLeft(dateTimeUtcNow, D20251013))
                    {
                        retValue = true;
                    }
                }
            }
            else if (os.ToUpper().Contains("WINDOWS") &&
                     os.ToUpper().Contains(" 10") &&
                     os.ToUpper().Contains(" LTSC"))
            {
                if (IsOneYearLeft(dateTimeUtcNow, D20280109))
                {
                    retValue = true;
                }
            }
            else if (os.ToUpper().Contains("WINDOWS") &&
                     os.ToUpper().Contains(" 11") &&
                     os.ToUpper().Contains(" Version ".ToUpper()))
            {
                // Release parsing and the edition split follow the Windows 11 branch of
                // IsOsUnsupported, but against the one-year-left tables. When both edition tests
                // pass, the Enterprise/Education result replaces the Home/Pro one.
                var splitTok = new string[] { " Version ".ToUpper() };
                var components = os.ToUpper().Split(splitTok, StringSplitOptions.None);
                var version = "";
                if (components.Length > 0)
                {
                    version = components[1];
                    if (!string.IsNullOrEmpty(version))
                    {
                        if (os.ToUpper().Contains("HOME") || os.ToUpper().Contains("PRO") || os.ToUpper().Contains("PRO EDUCATION"))
                        {
                            if (Windows11HomeProProEducationVersionOneYearLeftDateDict.ContainsKey(version))
                            {
                                retValue = IsWin11HomeAndProOneYearLeft(version, dateTimeUtcNow);
                            }
                        }

                        if (os.ToUpper().Contains("ENTERPRISE") || (os.ToUpper().Contains("EDUCATION") && !os.ToUpper().Contains("PRO")))
                        {
                            if (Windows11EnterpriseEducationVersionOneYearLeftDateDict.ContainsKey(version))
                            {
                                retValue = IsWin11EnterpriseEducationOneYearLeft(version, dateTimeUtcNow);
                            }
                        }
                    }
                }
            }

            return retValue;
        }

        /// <summary>
        /// legacy
        /// </summary>
        /// <param name="computer"></param>
        /// <param name="msba"></param>
        /// <param name="scanRecord"></param>
        /// <param name="contributingFactors"></param>
        /// <returns></returns>
        public static int GetRiskScorePrev(Computer computer, Msba msba, ScanRecord scanRecord, out Dictionary<string, int> contributingFactors) 
        {
            // Builds contributingFactors with one entry per triggered rule, keyed by display
            // label, then returns the sum of the weights. Each group adds at most one tiered
            // entry, except the firewall, whose two profiles can both add. Example: unsupported OS
            // (10) plus a disk under 1 (3) plus no anti-virus (12) gives 25.
            var integerValue = 0;
            contributingFactors = new Dictionary<string, int>();

            #region Operating system
            // Passes DateTime.Now, local time, against midnight-UTC deadlines. Because comparison
            // ignores Kind, the cut-over happens at local midnight. Unsupported takes precedence,
            // so an OS never gets both OS entries.
            if (Risks.IsOsUnsupported(computer.osBestValue, DateTime.Now))
            {
                contributingFactors["OS is unsupported"] = 10;                
            }
            else if (Risks.IsOsInExtendedSupport(computer.osBestValue, DateTime.Now))
            {
                contributingFactors["OS is in extended support"] = 3;
            }
            #endregion

            #region Disk space
            // A lower tier also sets every higher flag, and the worst disk across all disks
            // decides the one entry added below. Avail is parsed with the current culture, and an
            // unparsable value is skipped by the catch. Example: disks at 3.2 and 0.8 set the <1
            // and <5 flags, giving the 3-point entry.
            bool diskSpaceLess05 = false;
            bool diskSpaceLess1 = false;
            bool diskSpaceLess5 = false;
            
            foreach (var disk in computer.Disks)
            {
                try
                {
                    double avail = double.Parse(disk.Avail);
                    if (avail < 0.5)
                    {
                        diskSpaceLess05 = true;
                        diskSpaceLess1 = true;
                        diskSpaceLess5 = true;
                    }
                    else
                        if (avail < 1)
                        {
                            diskSpaceLess1 = true;
                            diskSpaceLess5 = true;
                        }
                    else
                        if (avail < 5)
                        {
                            diskSpaceLess5 = true;
                        }
                }
                catch (Exception)
                {
                }
            }

            if (diskSpaceLess05)
            {
                contributingFactors["% Free Disk Space < 0.5 GB"] = 10;
            }
            else
                if (diskSpaceLess1)
                {
                    contributingFactors["% Free Disk Space < 1 GB"] = 3;
                }
            else
                    if (diskSpaceLess5)
                    {
                        contributingFactors["% Free Disk Space <  5 GB"] = 1;
                    }
            #endregion

            #region Antivirus, Antispyware, Firewall protection
            // The protection-product checks run only when macComputer is null. For a record with
            // Mac data neither anti-virus nor anti-spyware can add points, while the firewall
            // checks below still run.
            if (computer.macComputer == null)
            {
                bool antiVirusInstalled = false;
                bool antiVirusOn = false;
                bool antiVirusUpToDate = false;
                // Installed means at least one product is listed, on means at least one is
                // enabled, and up to date means at least one is both enabled and current.
                // bool.Parse accepts only true/false text, ignoring case and surrounding
                // whitespace. Anything else throws out of this method, because this loop has no
                // catch.
                foreach (var av in computer.AntiVirusProducts)
                {
                    antiVirusInstalled = true;
                    if (bool.Parse(av.IsEnabled))
                        antiVirusOn = true;
                    if (bool.Parse(av.IsEnabled) && bool.Parse(av.UpToDate))
                        antiVirusUpToDate = true;
                }
                // At most one of three entries is added: not installed (12), else none enabled
                // (12), else none current (3).
                if (!antiVirusInstalled)
                {
                    contributingFactors["Anti-virus not installed"] = 12;
                }
                else
                    if (!antiVirusOn)
                    {
                        contributingFactors["Anti-virus not on"] = 12;
                    }
                else
                        if (!antiVirusUpToDate)
                        {
                            contributingFactors["Anti-virus not up to date"] = 3;
                        }

                bool antiSpywareInstalled = false;
                bool antiSpywareOn = false;
                bool antiSpywareUpToDate = false;
                // Anti-spyware uses the same installed/on/up-to-date rules and weights as
                // anti-virus, and the same bool.Parse behaviour applies.
                foreach (var spyware in computer.AntiSpywareProducts)
                {
                    antiSpywareInstalled = true;
                    if (bool.Parse(spyware.IsEnabled))
                        antiSpywareOn = true;
                    if (bool.Parse(spyware.IsEnabled) && bool.Parse(spyware.UpToDate))
                        antiSpywareUpToDate = true;
                }

                if (!antiSpywareInstalled)
                {
                    contributingFactors["Anti-spyware not installed"] = 12;
                }
                else
                    if (!antiSpywareOn)
                    {
                        contributingFactors["Anti-spyware not on"] = 12;
                    }
                else
                        if (!antiSpywareUpToDate)
                        {
                            contributingFactors["Anti-spyware not up to date"] = 3;
                        }
            }

            // Each profile is judged on its own. A value that fails bool.Parse leaves that profile
            // counted as on, and with no windowsFirewall record neither entry can be added.
            bool firewallOff_PrivateProfile = false;
            bool firewallOff_PublicProfile = false;
            if (computer.windowsFirewall != null)
            {
                WindowsFirewall w = computer.windowsFirewall;
                try
                {
                    firewallOff_PublicProfile = !bool.Parse(w.PublicSettingOn);
                }
                catch (Exception)
                { }
                try
                {
                    firewallOff_PrivateProfile = !bool.Parse(w.PrivateSettingOn);
                }
                catch (Exception)
                { }

            }
            // Any listed third-party firewall product clears both flags, whatever the Windows
            // profile settings say.
            if (computer.FirewallProducts != null && computer.FirewallProducts.Count > 0) // if third party firewall, assume it's on
            {
                firewallOff_PrivateProfile = false;
                firewallOff_PublicProfile = false;
            }

            // Both profile entries can be added together, giving 4 + 10 = 14.
            if (firewallOff_PrivateProfile)
            {
                contributingFactors["Firewall Private Off"] = 4;
            }
            if (firewallOff_PublicProfile)
            {
                contributingFactors["Firewall Public Off"] = 10;
            }
            #endregion

            #region Msba
            int NumberOfMissingSecurityUpdates = 0;
            bool costingFactorMissingServicePack = false;
            bool severePasswordRisk = false;
            bool potentialPasswordRisk = false;
            if (msba != null)
            {
                foreach (var issue in msba.IssueList)
                {
                    // look for Updates: Windows Security Updates
                    if (issue.Issue.ToUpper().IndexOf("PATCH") > 0)
                    {
                    }
                    // A security-updates issue counts only when "failed" appears in Score after
                    // position 0 and Result contains "security updates" in that exact case. Every
                    // space-separated token of Result that parses as an int is added, so "2 of 3
                    // security updates missing" adds 2 + 3 = 5.
                    if (issue.Score.ToLower().IndexOf("failed") > 0 && issue.Result.IndexOf("security updates") >= 0) // loop through wsus resultDetail to count how many updates are missing
                    {
                        string[] splits = issue.Result.Split(' ');
                        foreach (var split in splits)
                        {
                            try
                            {
                                int num = int.Parse(split);
                                NumberOfMissingSecurityUpdates += num;
                            }
                            catch (Exception)
                            {
                            }
                        }
                    }

                    // look for Updates: Windows Service Pack
                    if (issue.Score.ToLower().IndexOf("failed") > 0 && issue.Result.IndexOf("service packs") >= 0)
                    {
                        // Any token that parses as an int marks a service pack as missing. The
                        // number itself is not used, so a single numeric token is enough.
                        string[] splits = issue.Result.Split(' ');
                        foreach (var split in splits)
                        {
                            try
                            {
                                int num = int.Parse(split);
                                costingFactorMissingServicePack = true;
                            }
                            catch (Exception)
                            {
                            }
                        }
                    }
                }

                // Password risk comes from the Assessment text, and "SEVERE" wins over
                // "POTENTIAL". As with Score, a match at position 0 does not count here.
                if (msba.Assessment.ToUpper().IndexOf("SEVERE") > 0)
                {
                    severePasswordRisk = true;
                }
                else
                    if (msba.Assessment.ToUpper().IndexOf("POTENTIAL") > 0)
                    {
                        potentialPasswordRisk = true;
                    }
            }
            // More than 4 missing updates adds 4 points and 1 to 4 adds 2. Despite its label, the
            // second entry covers counts from 1 to 4.
            if (NumberOfMissingSecurityUpdates > 4)
            {
                contributingFactors["More than 4 missing Security Updates"] = 4;
            }
            else
                if (NumberOfMissingSecurityUpdates > 0)
                {
                    contributingFactors["More than 0 missing Security Updates"] = 2;
                }
            if (costingFactorMissingServicePack)
            {
                contributingFactors["Missing Service Pack"] = 5;
            }
            if (severePasswordRisk)
            {
                contributingFactors["Password Strength: Severe Risk"] = 8;
            }
            else
                if (potentialPasswordRisk)
                {
                    contributingFactors["Password Strength: Potential Risk"] = 3;
                }
            #endregion

            #region Vulnerabilities
            // Counts the ports that Port.IsInsecure reports. More than 3 adds 2 points and 1 to 3
            // adds 5, and a null scanRecord or Ports list adds nothing.
            int numberOfVulnerabilities = 0;
            if (scanRecord != null)
            {
                if (scanRecord.Ports != null)
                {
                    foreach (Port port in scanRecord.Ports)
                    {
                        if (port.IsInsecure())
                        {
                            numberOfVulnerabilities++;
                        }
                    }
                }
            }
            if (numberOfVulnerabilities > 3)
            {
                contributingFactors["Insecure Listening Port (>3)"] = 2;
            }
            else
                if (numberOfVulnerabilities > 0)
                {
                    contributingFactors["Insecure Listening Port (>0)"] = 5;
                }

            #endregion

            // The score is summed from the dictionary itself, so it always equals the total of the
            // returned factors.
            foreach (var value in contributingFactors.Values)
            {
                integerValue += value;
            }

            return integerValue;
        }

        /// <summary>
        /// Best method to use (Mar 2019).  Contains far more risk factors.
        /// </summary>
        /// <param name="computer"></param>
        /// <param name="msba"></param>
        /// <param name="scanRecord"></param>
        /// <param name="contributingFactors"></param>
        /// <returns></returns>
        public static int GetRiskScore(Computer computer, List<Msba> msbas, ScanRecord scanRecord, out Dictionary<string, int> contributingFactors)
        {
            // Uses the same groups and weights as GetRiskScorePrev. Anti-virus, anti-spyware and
            // firewall also consult the results of computer.GetSecurityCenterServiceProducts and
            // GetActiveSecurityProducts. Patch and password data come from every non-null
            // assessment in msbas.
            var integerValue = 0;
            contributingFactors = new Dictionary<string, int>();

            #region Operating system
            if (Risks.IsOsUnsupported(computer.osBestValue, DateTime.Now))
            {
                contributingFactors["OS is unsupported"] = 10;
            }
            else if (Risks.IsOsInExtendedSupport(computer.osBestValue, DateTime.Now))
            {
                contributingFactors["OS is in extended support"] = 3;
            }
            #endregion

            #region Disk space
            bool diskSpaceLess05 = false;
            bool diskSpaceLess1 = false;
            bool diskSpaceLess5 = false;

            foreach (var disk in computer.Disks)
            {
                try
                {
                    double avail = double.Parse(disk.Avail);
                    if (avail < 0.5)
                    {
                        diskSpaceLess05 = true;
                        diskSpaceLess1 = true;
                        diskSpaceLess5 = true;
                    }
                    else
                        if (avail < 1)
                    {
                        diskSpaceLess1 = true;
                        diskSpaceLess5 = true;
                    }
                    else
                            if (avail < 5)
                    {
                        diskSpaceLess5 = true;
                    }
                }
                catch (Exception)
                {
                }
            }

            if (diskSpaceLess05)
            {
                contributingFactors["% Free Disk Space < 0.5 GB"] = 10;
            }
            else
                if (diskSpaceLess1)
            {
                contributingFactors["% Free Disk Space < 1 GB"] = 3;
            }
            else
                    if (diskSpaceLess5)
            {
                contributingFactors["% Free Disk Space <  5 GB"] = 1;
            }
            #endregion

            #region Antivirus, Antispyware, Firewall protection
            if (computer.macComputer == null)
            {
                #region av
                bool antiVirusInstalled = false;
                bool antiVirusOn = false;
                bool antiVirusUpToDate = false;
                bool have_enabled = false;

                // have_enabled is set for every listed product whether or not it is enabled, so
                // after the loop it is true exactly when AntiVirusProducts is non-empty.
                foreach (var av in computer.AntiVirusProducts)
                {
                    antiVirusInstalled = true;
                    have_enabled = true;

                    if (bool.Parse(av.IsEnabled))
                        antiVirusOn = true;
                    if (bool.Parse(av.IsEnabled) && bool.Parse(av.UpToDate))
                        antiVirusUpToDate = true;
                }

                // The "v" code selects the anti-virus category in both helpers. Only the
                // collection's count and whether the string is empty affect the result.
                var antiVirusSecurityProducts = computer.GetSecurityCenterServiceProducts("v", false); // Remote NOC, second gen
                var antiVirusInWmiRemoteButNotSecurityCenter = computer.GetActiveSecurityProducts("v", "");
                // Not installed needs both sources empty. If AntiVirusProducts is empty but the
                // other collection is not, antiVirusOn is still false, so an empty string from
                // GetActiveSecurityProducts gives "not on" (12).
                if (!antiVirusInstalled && antiVirusSecurityProducts.Count < 1)
                {
                    contributingFactors["Anti-virus not installed"] = 12;
                }
                else if (!antiVirusOn && antiVirusInWmiRemoteButNotSecurityCenter == "")
                {
                    contributingFactors["Anti-virus not on"] = 12;
                }
                else if (!antiVirusUpToDate && have_enabled)
                {
                    contributingFactors["Anti-virus not up to date"] = 3;
                }
                #endregion

                #region av
                bool antiSpywareInstalled = false;
                bool antiSpywareOn = false;
                bool antiSpywareUpToDate = false;
                have_enabled = false;

                foreach (var spyware in computer.AntiSpywareProducts)
                {
                    antiSpywareInstalled = true;
                    have_enabled = true;

                    if (bool.Parse(spyware.IsEnabled))
                        antiSpywareOn = true;
                    if (bool.Parse(spyware.IsEnabled) && bool.Parse(spyware.UpToDate))
                        antiSpywareUpToDate = true;
                }

                // Anti-spyware repeats the anti-virus logic with the "s" category, and
                // have_enabled is reset first so the anti-virus result does not carry over.
                var antiSpywareSecurityProducts = computer.GetSecurityCenterServiceProducts("s", false); // Remote NOC, second gen
                var antiSpywareInWmiRemoteButNotSecurityCenter = computer.GetActiveSecurityProducts("s", "");
                if (!antiSpywareInstalled && antiSpywareSecurityProducts.Count < 1)
                {
                    contributingFactors["Anti-spyware not installed"] = 12;
                }
                else if (!antiSpywareOn && antiSpywareInWmiRemoteButNotSecurityCenter == "")
                {
                    contributingFactors["Anti-spyware not on"] = 12;
                }
                else if (!antiSpywareUpToDate && have_enabled)
                {
                    contributingFactors["Anti-spyware not up to date"] = 3;
                }
                #endregion
            }

            bool firewallOff_PrivateProfile = false;
            bool firewallOff_PublicProfile = false;
            if (computer.windowsFirewall != null)
            {
                WindowsFirewall w = computer.windowsFirewall;
                try
                {
                    firewallOff_PublicProfile = !bool.Parse(w.PublicSettingOn);
                }
                catch (Exception)
                { }
                try
                {
                    firewallOff_PrivateProfile = !bool.Parse(w.PrivateSettingOn);
                }
                catch (Exception)
                { }
            }
            var fwSecurityProducts = computer.GetSecurityCenterServiceProducts("f", false); // Remote NOC, second gen
            var fwInWmiRemoteButNotSecurityCenter = computer.GetActiveSecurityProducts("f", "");

            if (computer.FirewallProducts != null && computer.FirewallProducts.Count > 0) // if third party firewall, assume it's on
            {
                firewallOff_PrivateProfile = false;
                firewallOff_PublicProfile = false;
            }
            // A non-empty active-firewall string clears both profile flags, in addition to the
            // third-party product test above.
            if (fwInWmiRemoteButNotSecurityCenter != "")
            {
                firewallOff_PrivateProfile = false;
                firewallOff_PublicProfile = false;
            }
            if (firewallOff_PrivateProfile)
            {
                contributingFactors["Firewall Private Off"] = 4;
            }
            if (firewallOff_PublicProfile)
            {
                contributingFactors["Firewall Public Off"] = 10;
            }
            #endregion

            #region Msba
            int NumberOfMissingSecurityUpdates = 0;
            bool costingFactorMissingServicePack = false;
            bool severePasswordRisk = false;
            bool potentialPasswordRisk = false;

            // Every non-null assessment contributes. Missing-update counts are summed across all
            // of them, and the password flags accumulate, so one severe assessment outweighs any
            // number of potential ones.
            if (msbas != null)
            {
                foreach (Msba msba in msbas)
                {
                    if (msba == null)
                        continue;

                    if (msba.IssueList != null)
                    {
                        foreach (var issue in msba.IssueList)
                        {
                            // look for Updates: Windows Security Updates
                            if (issue.Issue.ToUpper().IndexOf("PATCH") > 0)
                            {
                            }
                            // As in GetRiskScorePrev, Score must contain "failed" after position 0
                            // and Result the exact-case "security updates". Numeric tokens from
                            // every matching issue in every assessment are summed.
                            if (issue.Score.ToLower().IndexOf("failed") > 0 && issue.Result.IndexOf("security updates") >= 0) // loop through wsus resultDetail to count how many updates are missing
                            {
                                string[] splits = issue.Result.Split(' ');
                                foreach (var split in splits)
                                {
                                    try
                                    {
                                        int num = int.Parse(split);
                                        NumberOfMissingSecurityUpdates += num;
                                    }
                                    catch (Exception)
                                    {
                                    }
                                }
                            }

                            // look for Updates: Windows Service Pack
                            if (issue.Score.ToLower().IndexOf("failed") > 0 && issue.Result.IndexOf("service packs") >= 0)
                            {
                                string[] splits = issue.Result.Split(' ');
                                foreach (var split in splits)
                                {
                                    try
                                    {
                                        int num = int.Parse(split);
                                        costingFactorMissingServicePack = true;
                                    }
                                    catch (Exception)
                                    {
                                    }
                                }
                            }
                        }
                    }
                    // Assessment text is tested with >= 0 here, so a match at the very start
                    // counts, unlike GetRiskScorePrev. A null Assessment is skipped.
                    if (msba.Assessment != null)
                    {
                        if (msba.Assessment.ToUpper().IndexOf("SEVERE") >= 0)
                        {
                            severePasswordRisk = true;
                        }
                        else if (msba.Assessment.ToUpper().IndexOf("POTENTIAL") >= 0)
                        {
                            potentialPasswordRisk = true;
                        }
                    }
                }
            }
            if (NumberOfMissingSecurityUpdates > 4)
            {
                contributingFactors["More than 4 missing Security Updates"] = 4;
            }
            else
                if (NumberOfMissingSecurityUpdates > 0)
            {
                contributingFactors["More than 0 missing Security Updates"] = 2;
            }
            if (costingFactorMissingServicePack)
            {
                contributingFactors["Missing Service Pack"] = 5;
            }
            if (severePasswordRisk)
            {
                contributingFactors["Password Strength: Severe Risk"] = 8;
            }
            else
                if (potentialPasswordRisk)
            {
                contributingFactors["Password Strength: Potential Risk"] = 3;
            }
            #endregion

            #region Vulnerabilities
            int numberOfVulnerabilities = 0;
            if (scanRecord != null)
            {
                if (scanRecord.Ports != null)
                {
                    foreach (Port port in scanRecord.Ports)
                    {
                        if (port.IsInsecure())
                        {
                            numberOfVulnerabilities++;
                        }
                    }
                }
            }
            if (numberOfVulnerabilities > 3)
            {
                contributingFactors["Insecure Listening Port (>3)"] = 2;
            }
            else
                if (numberOfVulnerabilities > 0)
            {
                contributingFactors["Insecure Listening Port (>0)"] = 5;
            }

            #endregion

            foreach (var value in contributingFactors.Values)
            {
                integerValue += value;
            }

            return integerValue;
        }




        /// <summary>
        /// Newer implementation risk score method Mar 06, 2020
        /// for ADaudit
        /// </summary>
        /// <param name="computer"></param>
        /// <param name="msba"></param>
        /// <param name="scanRecord"></param>
        /// <param name="avList"></param>
        /// <param name="asList"></param>
        /// <param name="fwList"></param>
        /// <param name="buList"></param>
        /// <param name="windowsFirewall"></param>
        /// <param name="contributingFactors"></param>
        /// <returns></returns>
        public static int GetRiskScore(Computer computer, List<Msba> msbas, global::NetworkAssessment.SQLite.Data.SqlScanRecord scanRecord, List<SecurityCenter> avList,
                                                                                           List<SecurityCenter> asList, List<SecurityCenter> fwList, List<SecurityCenter> buList, 
                                                                                           WindowsFirewall windowsFirewall, out Dictionary<string, int> contributingFactors)
        {
            // This overload takes protection and firewall data as separate lists: avList, asList
            // and fwList stand in for the computer's product lists, and windowsFirewall for
            // computer.windowsFirewall. Ports come from scanRecord.listeningPorts, and the weights
            // match the other overloads.
            var integerValue = 0;
            contributingFactors = new Dictionary<string, int>();

            #region Operating system
            if (Risks.IsOsUnsupported(computer.osBestValue, DateTime.Now))
            {
                contributingFactors["OS is unsupported"] = 10;
            }
            else if (Risks.IsOsInExtendedSupport(computer.osBestValue, DateTime.Now))
            {
                contributingFactors["OS is in extended support"] = 3;
            }
            #endregion

            #region Disk space
            bool diskSpaceLess05 = false;
            bool diskSpaceLess1 = false;
            bool diskSpaceLess5 = false;

            foreach (var disk in computer.Disks)
            {
                try
                {
                    double avail = double.Parse(disk.Avail);
                    if (avail < 0.5)
                    {
                        diskSpaceLess05 = true;
                        diskSpaceLess1 = true;
                        diskSpaceLess5 = true;
                    }
                    else
                        if (avail < 1)
                    {
                        diskSpaceLess1 = true;
                        diskSpaceLess5 = true;
                    }
                    else
                            if (avail < 5)
                    {
                        diskSpaceLess5 = true;
                    }
                }
                catch (Exception)
                {
                }
            }

            if (diskSpaceLess05)
            {
                contributingFactors["% Free Disk Space < 0.5 GB"] = 10;
            }
            else
                if (diskSpaceLess1)
            {
                contributingFactors["% Free Disk Space < 1 GB"] = 3;
            }
            else
                    if (diskSpaceLess5)
            {
                contributingFactors["% Free Disk Space <  5 GB"] = 1;
            }
            #endregion

            #region Antivirus, Antispyware, Firewall protection
            if (computer.macComputer == null)
            {
                #region av
                bool antiVirusInstalled = false;
                bool antiVirusOn = false;
                bool antiVirusUpToDate = false;

                bool have_enabled = false;

                // Parse failures are caught per product. have_enabled is reset for each product
                // and set again only when that product's values parse, so after the loop it
                // reflects only the last product in avList. Example: a last product with IsEnabled
                // "True" and unparsable UpToDate throws, leaving have_enabled false and
                // suppressing the not-up-to-date entry.
                foreach (var av in avList)
                {
                    try
                    {
                        antiVirusInstalled = true;

                        have_enabled = false;
                        
                        if (bool.Parse(av.IsEnabled))
                        {
                            antiVirusOn = true;
                        }
                        if (bool.Parse(av.IsEnabled) && bool.Parse(av.UpToDate))
                            antiVirusUpToDate = true;
                        have_enabled = true;
                    }
                    catch { }
                }

                // Both parts of this test are true together only for an empty avList. There is no
                // second source here, so a list whose products are all disabled or unparsable
                // gives "not on" (12).
                if (!antiVirusInstalled && avList.Count < 1)
                {
                    contributingFactors["Anti-virus not installed"] = 12;
                }
                else if (!antiVirusOn)
                {
                    contributingFactors["Anti-virus not on"] = 12;
                }
                else if (!antiVirusUpToDate && have_enabled)
                {
                    contributingFactors["Anti-virus not up to date"] = 3;
                }
                #endregion

                #region spyware
                bool antiSpywareInstalled = false;
                bool antiSpywareOn = false;
                bool antiSpywareUpToDate = false;

                have_enabled = false;

                // Anti-spyware follows the same per-product try and last-product have_enabled rule
                // as the anti-virus loop above.
                foreach (var spyware in asList)
                {
                    antiSpywareInstalled = true;

                    have_enabled = false;

                    try
                    {
                        if (bool.Parse(spyware.IsEnabled))
                            antiSpywareOn = true;
                        if (bool.Parse(spyware.IsEnabled) && bool.Parse(spyware.UpToDate))
                            antiSpywareUpToDate = true;
                        have_enabled = true;
                    }
                    catch { }
                }

                if (!antiSpywareInstalled && asList.Count < 1)
                {
                    contributingFactors["Anti-spyware not installed"] = 12;
                }
                else if (!antiSpywareOn)
                {
                    contributingFactors["Anti-spyware not on"] = 12;
                }
                else if (!antiSpywareUpToDate && have_enabled)
                {
                    contributingFactors["Anti-spyware not up to date"] = 3;
                }
                #endregion
            }

            bool firewallOff_PrivateProfile = false;
            bool firewallOff_PublicProfile = false;
            if (windowsFirewall != null)
            {
                WindowsFirewall w = windowsFirewall;
                try
                {
                    firewallOff_PublicProfile = !bool.Parse(w.PublicSettingOn);
                }
                catch (Exception)
                { }
                try
                {
                    firewallOff_PrivateProfile = !bool.Parse(w.PrivateSettingOn);
                }
                catch (Exception)
                { }
            }

            // Any entry in fwList clears both profile flags, and a null fwList leaves them as
            // parsed.
            if (fwList != null && fwList.Count > 0) // if third party firewall, assume it's on
            {
                firewallOff_PrivateProfile = false;
                firewallOff_PublicProfile = false;
            }


            if (firewallOff_PrivateProfile)
            {
                contributingFactors["Firewall Private Off"] = 4;
            }
            if (firewallOff_PublicProfile)
            {
                contributingFactors["Firewall Public Off"] = 10;
            }
            #endregion

            #region Msba
            int NumberOfMissingSecurityUpdates = 0;
            bool costingFactorMissingServicePack = false;
            bool severePasswordRisk = false;
            bool potentialPasswordRisk = false;

            if (msbas != null)
            {

                foreach (Msba msba in msbas)
                {
                    if (msba == null)
                        continue;

                    if (msba.IssueList != null)
                    {
                        foreach (var issue in msba.IssueList)
                        {
                            // look for Updates: Windows Security Updates
                            if (issue.Issue.ToUpper().IndexOf("PATCH") > 0)
                            {
                            }
                            // Here "failed" may appear anywhere in Score, and Result is compared
                            // ignoring case. The largest numeric token across all issues is kept
                            // instead of a sum, so Results "3 security updates" and "7 security
                            // updates" give 7, not 10.
                            if (issue.Score.ToLower().IndexOf("failed") >= 0 && issue.Result.ToLower().IndexOf("security updates") >= 0) // loop through wsus resultDetail to count how many updates are missing
                            {
                                string[] splits = issue.Result.Split(' ');
                                foreach (var split in splits)
                                {
                                    try
                                    {
                                        int num = int.Parse(split);
                                        if (num > NumberOfMissingSecurityUpdates)
                                            NumberOfMissingSecurityUpdates = num;
                                    }
                                    catch (Exception)
                                    {
                                    }
                                }
                            }

                            // look for Updates: Windows Service Pack
                            if (issue.Score.ToLower().IndexOf("failed") >= 0 && issue.Result.ToLower().IndexOf("service packs") >= 0)
                            {
                                string[] splits = issue.Result.Split(' ');
                                foreach (var split in splits)
                                {
                                    try
                                    {
                                        int num = int.Parse(split);
                                        costingFactorMissingServicePack = true;
                                    }
                                    catch (Exception)
                                    {
                                    }
                                }
                            }
                        }
                    }
                    if (msba.Assessment != null)
                    {
                        if (msba.Assessment.ToUpper().IndexOf("SEVERE") >= 0)
                        {
                            severePasswordRisk = true;
                        }
                        else if (msba.Assessment.ToUpper().IndexOf("POTENTIAL") >= 0)
                        {
                            potentialPasswordRisk = true;
                        }
                    }
                }
            }
            if (NumberOfMissingSecurityUpdates > 4)
            {
                contributingFactors["More than 4 missing Security Updates"] = 4;
            }
            else
                if (NumberOfMissingSecurityUpdates > 0)
            {
                contributingFactors["More than 0 missing Security Updates"] = 2;
            }
            if (costingFactorMissingServicePack)
            {
                contributingFactors["Missing Service Pack"] = 5;
            }
            if (severePasswordRisk)
            {
                contributingFactors["Password Strength: Severe Risk"] = 8;
            }
            else
                if (potentialPasswordRisk)
            {
                contributingFactors["Password Strength: Potential Risk"] = 3;
            }
            #endregion

            #region Vulnerabilities
            int numberOfVulnerabilities = 0;
            if (scanRecord != null)
            {
                if (scanRecord.listeningPorts != null)
                {
                    // Each listening-port string becomes a new Port with only Number set before
                    // IsInsecure is asked, so its other members hold their defaults. A null
                    // scanRecord or listeningPorts adds nothing.
                    foreach (string port in scanRecord.listeningPorts)
                    {
                        Port p = new Port();
                        p.Number = port;
                        if (p.IsInsecure())
                        {
                            numberOfVulnerabilities++;
                        }
                    }
                }
            }
            if (numberOfVulnerabilities > 3)
            {
                contributingFactors["Insecure Listening Port (>3)"] = 2;
            }
            else
                if (numberOfVulnerabilities > 0)
            {
                contributingFactors["Insecure Listening Port (>0)"] = 5;
            }

            #endregion

            foreach (var value in contributingFactors.Values)
            {
                integerValue += value;
            }

            return integerValue;
        }

        public static bool IsUnsupportedMacVersion(string os)
        {
            // Takes the first run of digits, a dot and digits anywhere in the text, then compares
            // its integer major with EarliestSupportedMacOsMajorVersion. Example: "macOS 13.6.1" →
            // "13.6" → 13 < 14 → true, while "macOS 14.5" → false.
            var match = System.Text.RegularExpressions.Regex.Match(os, @"\d+\.\d+");
            if (!match.Success)
            {
                // Text with no dotted number is logged through ReportLogger and reported
                // supported.
                ReportLogger.Log("Could not determine macOs version number for " + os);
                return false;
            }
            var numbers = match.Value.Split('.');
            // A digit run too long for int makes int.Parse throw to the caller, since nothing here
            // catches it.
            var major = int.Parse(numbers[0]);
            if (major >= EarliestSupportedMacOsMajorVersion)
                return false;
            return true;
        }
        #endregion
    }
}
