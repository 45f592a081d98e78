/*
 * Computes the offset between a local and a UTC reading of the same moment, and formats a DateTime
 * as an ISO 8601 round-trip string. The string can keep the kind marker the value already has, or
 * carry an explicit offset taken from a TimeSpan or a time zone. The string overload of
 * CalculateUtcOffset parses its input and then hands off to the DateTime overload. The
 * TimeZoneInfo overload of GetISODateString looks up the offset and hands off to the TimeSpan
 * overload.
 */
using System;
using System.Globalization;

namespace NetworkAssessment.Util
{
    public static class DateTimeUtils
    {
        public static TimeSpan CalculateUtcOffset(string localTime, string utcTime, string culture = "en-US")
        {
            //Parse dates using culture about
            var currentCulture = new CultureInfo(culture);

            // Both strings go through the same culture, so with the default en-US the month is
            // read before the day.
            var couldParseLocalTime = DateTime.TryParse(localTime, currentCulture, DateTimeStyles.None, out DateTime parsedLocalTime);
            var couldParseUtcTime = DateTime.TryParse(utcTime, currentCulture, DateTimeStyles.None, out DateTime parsedUtcTime);

            if(couldParseLocalTime && couldParseUtcTime )
            {
                return CalculateUtcOffset(parsedLocalTime, parsedUtcTime);
            }

            // TimeSpan.MinValue is the failure result when either string does not parse, so
            // callers must test for it rather than for zero.
            return TimeSpan.MinValue;
        }

        /// <summary>
        /// Local minus UTC, so local 15:00 against UTC 20:00 gives -05:00.
        /// </summary>
        public static TimeSpan CalculateUtcOffset(DateTime localTime, DateTime utcTime)
        {
            return localTime - utcTime;
        }

        //Overload to use TimeZoneInfo class
        public static string GetISODateString(DateTime dt, TimeZoneInfo timezone)
        {
            TimeSpan? utcOffset = timezone.GetUtcOffset(dt);
            return GetISODateString(dt, utcOffset);
        }

        public static string GetISODateString(DateTime dt, TimeSpan? timeUtcOffset = null)
        {
            //Format date yyyy-MM-ddTHH:mm:ss.fffffffK
            if (timeUtcOffset == null)
            {
                // With no offset given, the "o" format appends whatever the Kind implies: "Z" for
                // Utc, the machine offset for Local, and nothing for Unspecified.
                return dt.ToString("o", CultureInfo.InvariantCulture);
            }

            //Remove the UTC marker that could potentially be on the date already
            dt = DateTime.SpecifyKind(dt, DateTimeKind.Unspecified);
            string dateString = dt.ToString("o", CultureInfo.InvariantCulture);

            string offsetString;
            TimeSpan utcOffset = timeUtcOffset.Value;
            if (utcOffset == TimeSpan.Zero)
            {
                offsetString = "Z";
            }
            else if (utcOffset.Ticks < 0)
            {
                // TimeSpan custom formats print no sign, so a negative offset is negated and a
                // literal minus is put in front: -5 hours becomes "-05:00".
                offsetString = utcOffset.Negate().ToString("\\-hh\\:mm", CultureInfo.InvariantCulture);
            }
            else
            {
                offsetString = utcOffset.ToString("\\+hh\\:mm", CultureInfo.InvariantCulture);
            }

            return dateString + offsetString;
        }
    }
}
