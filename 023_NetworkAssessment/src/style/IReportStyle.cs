/*
 * Provides the shared base for Word report styles: branding and contact fields, date and time-zone
 * formatting helpers, run-date selection from the different assessment data sources, and the
 * abstract layout hooks that each concrete style implements. Each SetRunDate method clears
 * HasRunDateFormatted and RunDateFormatted and then fills RunDate, a short-date string rendered in
 * the culture of the data, and the full DateTime when one is known. The string formatting helpers
 * all parse the same way: first with the thread culture, then with en-US, then with
 * Convert.ToDateTime, and if all three fail they return the input unchanged. The ConvertTimeZone
 * variants move a parsed time from the data's zone into TimeZone before formatting. Chart quality,
 * paper size and alpha are stored by subclasses through the abstract getters and setters.
 */
namespace NetworkAssessment.style
{
    using global::NetworkAssessment.Reports.Customization;
    using global::NetworkAssessment.IL8N;
    using Independentsoft.Office.Word;
    using Independentsoft.Office.Word.HeadersAndFooters;
    using Independentsoft.Office.Word.Sections;
    using Independentsoft.Office.Word.Tables;
    using System;
    using System.Drawing;
    using Color = System.Drawing.Color;
    using System.Globalization;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using global::NetworkAssessment.Util;
    using global::NetworkAssessment.SQLite.Data;
    using global::NetworkAssessment.Reports;
    using System.Threading;
    using global::NetworkAssessment.Util.Issues.TELBEVAN;

    /// <summary>
    /// Pairs a bitmap with the name of an industry; it holds data only and has no behaviour.
    /// </summary>
    public class IndustryImage
    {
        public System.Drawing.Bitmap Image { get; set; }
        public string IndustryName { get; set; }
    }

    /// <summary>
    /// Abstract base that subclasses derive from; the fields and run-date state it declares are
    /// shared by all of its helpers, and the abstract members leave storage and Word layout to each
    /// subclass.
    /// </summary>
    public abstract class IReportStyle
    {
        /// <summary>
        /// The string overload of SetChartQuality accepts only these member names, while
        /// GetChartQualityDictionary maps display labels onto them.
        /// </summary>
        public enum ChartQuality
        {
            Legacy,
            Standard2D,
            Transparent3D
        }

        public enum PaperSize
        {
            Letter,
            A4
        }

        /// <summary>
        /// Prepared For value. Customer Company Name
        /// </summary>
        abstract public string PreparedFor { get; set; }
        abstract public string PreparedBy { get; set; }
        abstract public byte[] SplashImage { get; set; }
        abstract public byte[] LogoImage { get; set; }
        abstract public byte[] HeaderImage { get; set; }
        abstract public string Disclaimer { get; set; }
        abstract public string Footer { get; set; }
        abstract public List<string> ReportName { get; set; }
        abstract public bool IsLandscape { get; set; }
        abstract public float HeaderPadding { get; set; }
        abstract public string AccentColor { get; set; }
        /// <summary>
        /// The SetRunDate methods write this as ToShortDateString output while the thread culture
        /// is switched to the data's culture, so its day and month order follows the data rather
        /// than the display culture.
        /// </summary>
        abstract public string RunDate { get; set; }
        public string ReportDate { get; set; }
        /// <summary>
        /// Holds the full run DateTime chosen by a SetRunDate method; it is meaningful only while
        /// HasRunDateFormatted is true, and those methods reset it to MinValue first.
        /// </summary>
        public DateTime RunDateFormatted { get; set; }
        public bool HasRunDateFormatted { get; set; }
        /// <summary>
        /// Custom pattern used by every GetDateFormatted helper for the date part: two-digit day,
        /// abbreviated month name and four-digit year, separated by hyphens.
        /// </summary>
        public string DateFormat = "dd-MMM-yyyy";
        /// <summary>
        /// Windows time-zone ID passed to FindSystemTimeZoneById; it is the target zone of every
        /// conversion, the zone whose offset GetTimezoneOffset reports, and the last fallback
        /// source zone.
        /// </summary>
        public string TimeZone = "Eastern Standard Time";
        [System.Xml.Serialization.XmlIgnore]
        public string DataTimeZone = "";
        /// <summary>
        /// Contact details that default to empty strings rather than null; nothing in this class
        /// reads them.
        /// </summary>
        public string CompanyName = "";
        public string Address = "";
        public string City = "";
        public string State = "";
        public string Phone = "";
        public string Email = "";
        public string WebsiteUrl = "";
        public string FoundedYear = "";

        /// <summary>
        /// Interprets dateTime by its Kind, moves it to machine local time, and then converts local
        /// time into TimeZone. Example: a Utc value at 12:00 with TimeZone set to Eastern Standard
        /// Time in winter becomes 12:00 local and then 07:00. An unknown zone ID or an invalid time
        /// throws inside the try, and the input is returned unchanged.
        /// </summary>
        public DateTime ConvertTimeZone(DateTime dateTime, string dataTimeZone)
        {
            try
            {
                DateTime converted;
                // Strings without an offset parse with Kind Unspecified, so most values from the
                // formatting helpers take this branch. Strings with an offset parse as Local and
                // pass through unchanged.
                if (dateTime.Kind == DateTimeKind.Unspecified)
                {
                    if (string.IsNullOrEmpty(dataTimeZone))
                    {
                        // Source-zone priority: the argument, then DataTimeZone, then TimeZone.
                        // When the source is TimeZone itself, the two conversions cancel out and
                        // the clock time comes back the same.
                        dataTimeZone = (string.IsNullOrEmpty(DataTimeZone)) ? TimeZone : DataTimeZone;
                    }
                    converted = TimeZoneInfo.ConvertTime(dateTime, TimeZoneInfo.FindSystemTimeZoneById(dataTimeZone), TimeZoneInfo.Local);
                }
                else if (dateTime.Kind == DateTimeKind.Utc)
                {
                    converted = TimeZoneInfo.ConvertTime(dateTime, TimeZoneInfo.Utc, TimeZoneInfo.Local);
                }
                else
                {
                    converted = dateTime;
                }
                // The second conversion always ends in TimeZone, whatever the source kind; the
                // result has Kind Unspecified.
                return TimeZoneInfo.ConvertTime(converted, TimeZoneInfo.Local, TimeZoneInfo.FindSystemTimeZoneById(TimeZone));
            }
            catch
            {
                return dateTime;
            }
        }

        /// <summary>
        /// TimeSpan formatting with hh:mm drops the sign, so the sign is added separately from the
        /// Hours component. Example: an offset of minus five hours gives Hours -5, which yields "-"
        /// plus "05:00", or "-05:00". GetUtcOffset reads an Unspecified dateTime as a time already
        /// in that zone, which fits values returned by ConvertTimeZone.
        /// </summary>
        public string GetTimezoneOffset(DateTime dateTime)
        {
            TimeZoneInfo timeZone = TimeZoneInfo.FindSystemTimeZoneById(TimeZone);
            TimeSpan offset = timeZone.GetUtcOffset(dateTime);
            return (offset.Hours >= 0 ? "+" : "-") + offset.ToString("hh\\:mm");
        }

        /// <summary>
        /// Uses the invariant culture, so the month abbreviation is always English, unlike the
        /// string overloads, which use the IL8NHelper display culture.
        /// </summary>
        public string GetDateFormatted(DateTime runDateFormatted)
        {
            string beforeFormattedString = runDateFormatted.ToString(DateFormat, CultureInfo.InvariantCulture);
            return beforeFormattedString;
        }

        /// <summary>
        /// Parses with the thread culture first so that ambiguous day and month order follows the
        /// user's settings, and falls back to en-US month-first order only if that fails.
        /// NoCurrentDateDefault gives a time-only string the date 1/1/0001 instead of today. A null
        /// input fails both TryParse calls, and Convert.ToDateTime(null) yields DateTime.MinValue,
        /// which is then formatted.
        /// </summary>
        public string GetDateFormatted(String beforeFormattedString)
        {
            DateTime beforeFormatted;
            string resultString = "";
            if (DateTime.TryParse(beforeFormattedString, Thread.CurrentThread.CurrentCulture, DateTimeStyles.NoCurrentDateDefault, out beforeFormatted))
            {
                resultString = beforeFormatted.ToString(DateFormat, IL8NHelper.GetInstance().CurrentCulture);
            }

            // A successful format is never empty, so an empty string here means only that the
            // previous parse failed.
            if (resultString.Equals(""))
            {
                if (DateTime.TryParse(beforeFormattedString, new CultureInfo("en-US"), DateTimeStyles.NoCurrentDateDefault, out beforeFormatted))
                {
                    resultString = beforeFormatted.ToString(DateFormat, IL8NHelper.GetInstance().CurrentCulture);
                }
            }

            if (resultString.Equals(""))
            {
                try
                {
                    // Convert.ToDateTime throws FormatException on text it cannot read; the catch
                    // returns the raw text so that one bad value shows as written instead of
                    // failing the whole report.
                    resultString = Convert.ToDateTime(beforeFormattedString).ToString(DateFormat, IL8NHelper.GetInstance().CurrentCulture);
                }
                catch
                {
                    resultString = beforeFormattedString;
                }
            }
            return resultString;
        }

        /// <summary>
        /// Same three-stage parse as GetDateFormatted, with a space and the display culture's long
        /// time pattern ("T") appended, so seconds are included.
        /// </summary>
        public string GetDateFormattedWithTime(String beforeFormattedString)
        {
            DateTime beforeFormatted;
            string resultString = "";
            if (DateTime.TryParse(beforeFormattedString, Thread.CurrentThread.CurrentCulture, DateTimeStyles.NoCurrentDateDefault, out beforeFormatted))
            {
                resultString = beforeFormatted.ToString(DateFormat, IL8NHelper.GetInstance().CurrentCulture) + " " + beforeFormatted.ToString("T", IL8NHelper.GetInstance().CurrentCulture);
            }

            if (resultString.Equals(""))
            {
                if (DateTime.TryParse(beforeFormattedString, new CultureInfo("en-US"), DateTimeStyles.NoCurrentDateDefault, out beforeFormatted))
                {
                    resultString = beforeFormatted.ToString(DateFormat, IL8NHelper.GetInstance().CurrentCulture) + " " + beforeFormatted.ToString("T", IL8NHelper.GetInstance().CurrentCulture);
                }
            }

            if (resultString.Equals(""))
            {
                try
                {
                    DateTime runDate = Convert.ToDateTime(beforeFormattedString);
                    resultString = runDate.ToString(DateFormat, IL8NHelper.GetInstance().CurrentCulture) + " " + runDate.ToString("T", IL8NHelper.GetInstance().CurrentCulture);
                }
                catch
                {
                    resultString = beforeFormattedString;
                }
            }
            return resultString;
        }

        /// <summary>
        /// Like GetDateFormattedWithTime, but each successfully parsed value is passed through
        /// ConvertTimeZone first. A null dataTimeZone leaves the choice of source zone to
        /// DataTimeZone and then TimeZone. If the conversion fails, the unconverted time is still
        /// formatted.
        /// </summary>
        public string GetDateFormattedWithTimeAndConvertTimeZone(String beforeFormattedString, string dataTimeZone = null)
        {
            DateTime beforeFormatted;
            string resultString = "";
            if (DateTime.TryParse(beforeFormattedString, Thread.CurrentThread.CurrentCulture, DateTimeStyles.NoCurrentDateDefault, out beforeFormatted))
            {
                beforeFormatted = ConvertTimeZone(beforeFormatted, dataTimeZone);
                resultString = beforeFormatted.ToString(DateFormat, IL8NHelper.GetInstance().CurrentCulture) + " " + beforeFormatted.ToString("T", IL8NHelper.GetInstance().CurrentCulture);
            }

            if (resultString.Equals(""))
            {
                if (DateTime.TryParse(beforeFormattedString, new CultureInfo("en-US"), DateTimeStyles.NoCurrentDateDefault, out beforeFormatted))
                {
                    beforeFormatted = ConvertTimeZone(beforeFormatted, dataTimeZone);
                    resultString = beforeFormatted.ToString(DateFormat, IL8NHelper.GetInstance().CurrentCulture) + " " + beforeFormatted.ToString("T", IL8NHelper.GetInstance().CurrentCulture);
                }
            }

            if (resultString.Equals(""))
            {
                try
                {
                    DateTime runDate = Convert.ToDateTime(beforeFormattedString);
                    runDate = ConvertTimeZone(runDate, dataTimeZone);
                    resultString = runDate.ToString(DateFormat, IL8NHelper.GetInstance().CurrentCulture) + " " + runDate.ToString("T", IL8NHelper.GetInstance().CurrentCulture);
                }
                catch
                {
                    resultString = beforeFormattedString;
                }
            }
            return resultString;
        }

        /// <summary>
        /// No culture is passed here, so month names and the AM/PM designator follow the thread
        /// culture. The custom suffix fixes a 12-hour clock. For the Unspecified or Local values
        /// that TryParse returns, zzz prints the machine's local offset, not that of TimeZone.
        /// </summary>
        public string GetDateFormattedWithTimeZone(String beforeFormattedString)
        {
            DateTime beforeFormatted;
            string resultString = "";
            if (DateTime.TryParse(beforeFormattedString, Thread.CurrentThread.CurrentCulture, DateTimeStyles.NoCurrentDateDefault, out beforeFormatted))
            {
                resultString = beforeFormatted.ToString(DateFormat + " h:mm:ss tt zzz");
            }

            if (resultString.Equals(""))
            {
                if (DateTime.TryParse(beforeFormattedString, new CultureInfo("en-US"), DateTimeStyles.NoCurrentDateDefault, out beforeFormatted))
                {
                    resultString = beforeFormatted.ToString(DateFormat + " h:mm:ss tt zzz");
                }
            }

            if (resultString.Equals(""))
            {
                try
                {
                    resultString = Convert.ToDateTime(beforeFormattedString).ToString(DateFormat + " h:mm:ss tt zzz");
                }
                catch
                {
                    resultString = beforeFormattedString;
                }
            }
            return resultString;
        }

        /// <summary>
        /// After conversion the offset comes from GetTimezoneOffset, so it is the offset of
        /// TimeZone at the converted moment rather than the machine's. The date part uses
        /// DateFormat under the thread culture, while the time part uses the display culture's long
        /// time pattern.
        /// </summary>
        public string GetDateFormattedWithTimeZoneAndConvertTimeZone(String beforeFormattedString, string dataTimeZone = null)
        {
            DateTime beforeFormatted;
            string resultString = "";
            if (DateTime.TryParse(beforeFormattedString, Thread.CurrentThread.CurrentCulture, DateTimeStyles.NoCurrentDateDefault, out beforeFormatted))
            {
                beforeFormatted = ConvertTimeZone(beforeFormatted, dataTimeZone);
                resultString = beforeFormatted.ToString(DateFormat) + " " + beforeFormatted.ToString("T", IL8NHelper.GetInstance().CurrentCulture) + " " + GetTimezoneOffset(beforeFormatted);
            }

            if (resultString.Equals(""))
            {
                if (DateTime.TryParse(beforeFormattedString, new CultureInfo("en-US"), DateTimeStyles.NoCurrentDateDefault, out beforeFormatted))
                {
                    beforeFormatted = ConvertTimeZone(beforeFormatted, dataTimeZone);
                    resultString = beforeFormatted.ToString(DateFormat) + " " + beforeFormatted.ToString("T", IL8NHelper.GetInstance().CurrentCulture) + " " + GetTimezoneOffset(beforeFormatted);
                }
            }

            if (resultString.Equals(""))
            {
                try
                {
                    beforeFormatted = ConvertTimeZone(Convert.ToDateTime(beforeFormattedString), dataTimeZone);
                    resultString = beforeFormatted.ToString(DateFormat) + " " + beforeFormatted.ToString("T", IL8NHelper.GetInstance().CurrentCulture) + " " + GetTimezoneOffset(beforeFormatted);
                }
                catch
                {
                    resultString = beforeFormattedString;
                }
            }
            return resultString;
        }

        /// <summary>
        /// Same as GetDateFormattedWithTime, but uses the short time pattern ("t"), so seconds are
        /// omitted.
        /// </summary>
        public string GetDateFormattedWithTimeNoSeconds(String beforeFormattedString)
        {
            DateTime beforeFormatted;
            string resultString = "";
            if (DateTime.TryParse(beforeFormattedString, Thread.CurrentThread.CurrentCulture, DateTimeStyles.NoCurrentDateDefault, out beforeFormatted))
            {
                resultString = beforeFormatted.ToString(DateFormat, IL8NHelper.GetInstance().CurrentCulture) + " " + beforeFormatted.ToString("t", IL8NHelper.GetInstance().CurrentCulture);
            }

            if (resultString.Equals(""))
            {
                if (DateTime.TryParse(beforeFormattedString, new CultureInfo("en-US"), DateTimeStyles.NoCurrentDateDefault, out beforeFormatted))
                {
                    resultString = beforeFormatted.ToString(DateFormat, IL8NHelper.GetInstance().CurrentCulture) + " " + beforeFormatted.ToString("t", IL8NHelper.GetInstance().CurrentCulture);
                }
            }

            if (resultString.Equals(""))
            {
                try
                {
                    DateTime runDate = Convert.ToDateTime(beforeFormattedString);
                    resultString = runDate.ToString(DateFormat, IL8NHelper.GetInstance().CurrentCulture) + " " + runDate.ToString("t", IL8NHelper.GetInstance().CurrentCulture);
                }
                catch
                {
                    resultString = beforeFormattedString;
                }
            }
            return resultString;
        }

        /// <summary>
        /// Converts each parsed value with ConvertTimeZone as in the other ConvertTimeZone helpers,
        /// then formats with the short time pattern, without seconds.
        /// </summary>
        public string GetDateFormattedWithTimeNoSecondsAndConvertTimeZone(String beforeFormattedString, string dataTimeZone = null)
        {
            DateTime beforeFormatted;
            string resultString = "";
            if (DateTime.TryParse(beforeFormattedString, Thread.CurrentThread.CurrentCulture, DateTimeStyles.NoCurrentDateDefault, out beforeFormatted))
            {
                beforeFormatted = ConvertTimeZone(beforeFormatted, dataTimeZone);
                resultString = beforeFormatted.ToString(DateFormat, IL8NHelper.GetInstance().CurrentCulture) + " " + beforeFormatted.ToString("t", IL8NHelper.GetInstance().CurrentCulture);
            }

            if (resultString.Equals(""))
            {
                if (DateTime.TryParse(beforeFormattedString, new CultureInfo("en-US"), DateTimeStyles.NoCurrentDateDefault, out beforeFormatted))
                {
                    beforeFormatted = ConvertTimeZone(beforeFormatted, dataTimeZone);
                    resultString = beforeFormatted.ToString(DateFormat, IL8NHelper.GetInstance().CurrentCulture) + " " + beforeFormatted.ToString("t", IL8NHelper.GetInstance().CurrentCulture);
                }
            }

            if (resultString.Equals(""))
            {
                try
                {
                    DateTime runDate = Convert.ToDateTime(beforeFormattedString);
                    runDate = ConvertTimeZone(runDate, dataTimeZone);
                    resultString = runDate.ToString(DateFormat, IL8NHelper.GetInstance().CurrentCulture) + " " + runDate.ToString("t", IL8NHelper.GetInstance().CurrentCulture);
                }
                catch
                {
                    resultString = beforeFormattedString;
                }
            }
            return resultString;
        }

        /// <summary>
        /// Returns a pattern, not a formatted value. The time part is a fixed 12-hour "h:mm tt"
        /// rather than the culture's short time pattern, so in 24-hour cultures it can differ from
        /// GetDateFormattedWithTimeNoSeconds.
        /// </summary>
        public string GetDateFormatStringWithTimeNoSeconds()
        {
            String resultString = DateFormat + " h:mm tt";
            return resultString;
        }

        /// <summary>
        /// Enum.IsDefined with a string matches member names exactly and is case-sensitive, so the
        /// display labels from GetChartQualityDictionary are not accepted. Unknown names are
        /// ignored, and any exception, such as one raised for a null name, is swallowed. Valid
        /// names are forwarded to the abstract overload.
        /// </summary>
        public void SetChartQuality(string chartQuality)
        {
            try
            {
                if (Enum.IsDefined(typeof(ChartQuality), chartQuality))
                {
                    SetChartQuality((ChartQuality)Enum.Parse(typeof(ChartQuality), chartQuality));
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Being const, these values are compiled into each caller that reads them.
        /// </summary>
        public const ChartQuality DEFAULT_CHART_QUALITY = ChartQuality.Standard2D;
        public const int DEFAULT_CHART_TRANSPARENCY = 20;

        /// <summary>
        /// Builds a new dictionary on every call, so a caller can change its copy without affecting
        /// others. Keys are the labels to show; values are the enum members.
        /// </summary>
        public static Dictionary<string, ChartQuality> GetChartQualityDictionary()
        {
            Dictionary<string, ChartQuality> toReturn = new Dictionary<string, ChartQuality>();
            toReturn.Add("Lo-Res 2D", ChartQuality.Legacy);
            toReturn.Add("Hi-Res 2D", ChartQuality.Standard2D);
            toReturn.Add("Hi-Res 3D (with transparency)", ChartQuality.Transparent3D);
            return toReturn;
        }

        /// <summary>
        /// Converts the embedded one-pixel resource bitmap into a new byte array through
        /// ImageConverter on every call.
        /// </summary>
        public static byte[] GetTransparent1x1ImageBytes()
        {
            ImageConverter converter = new ImageConverter();
            return (byte[])converter.ConvertTo(global::NetworkAssessment.Properties.Resources.tran1x1, typeof(byte[]));
        }

        /// <summary>
        /// Starts from the primary assessment's run date, preferring its formatted date when one
        /// exists. With checkCloudAzureRunDate set, it replaces that date with a later cloud date
        /// and then with a later Azure date. A null assessmentData leaves RunDate untouched but
        /// still clears the formatted state.
        /// </summary>
        public void SetRunDateAd(AssessmentData assessmentData, bool checkCloudAzureRunDate = false)
        {
            HasRunDateFormatted = false;
            RunDateFormatted = DateTime.MinValue;
            if (assessmentData != null)
            {
                CultureInfo mainCulture = Thread.CurrentThread.CurrentCulture;
                try
                {
                    // The culture switch makes ToShortDateString render in the data's culture. A
                    // null or unknown culture throws, the catch skips the remaining steps, and
                    // RunDate keeps its previous value.
                    Thread.CurrentThread.CurrentCulture = new CultureInfo(assessmentData.culture);
                    RunDate = assessmentData.runDate.ToShortDateString();
                    if (assessmentData.HasRunDateFormattedNdfAzdf())
                    {
                        DateTime formattedDate = assessmentData.GetRunDateFormattedNdfAzdf();
                        RunDate = formattedDate.ToShortDateString();
                        RunDateFormatted = formattedDate;
                        HasRunDateFormatted = true;
                    }

                    if (checkCloudAzureRunDate)
                    {
                        // RunDate is parsed back under the same data culture. If that fails,
                        // dateTemp stays at its default MinValue, so any cloud date wins.
                        DateTime dateTemp = default;
                        try
                        {
                            // RunDate holds no time of day, so dateTemp is midnight; a cloud run
                            // at 09:00 on the same day compares as later and replaces the date.
                            dateTemp = DateTime.Parse(RunDate);
                        }
                        catch (Exception)
                        {
                        }
                        if (assessmentData.cloudData != null)
                        {
                            DateTime cloudRunDate;
                            if (assessmentData.cloudData.HasRunDateFormattedAdf())
                            {
                                cloudRunDate = assessmentData.cloudData.GetRunDateFormattedAdf();
                            }
                            else
                            {
                                cloudRunDate = assessmentData.cloudData.runDate;
                            }
                            if (cloudRunDate > dateTemp)
                            {
                                RunDate = cloudRunDate.ToShortDateString();
                                RunDateFormatted = cloudRunDate;
                                HasRunDateFormatted = true;
                            }
                        }
                        // The parse is repeated so that the Azure date is compared with whichever
                        // date won the cloud step. Azure replaces it only if strictly later.
                        try
                        {
                            dateTemp = DateTime.Parse(RunDate);
                        }
                        catch (Exception)
                        {
                        }
                        if (assessmentData.azureData != null)
                        {
                            DateTime azureRunDate;
                            if (assessmentData.azureData.HasRunDateFormattedNdfAzdf())
                            {
                                azureRunDate = assessmentData.azureData.GetRunDateFormattedNdfAzdf();
                            }
                            else
                            {
                                azureRunDate = assessmentData.azureData.runDate;
                            }
                            if (azureRunDate > dateTemp)
                            {
                                RunDate = azureRunDate.ToShortDateString();
                                RunDateFormatted = azureRunDate;
                                HasRunDateFormatted = true;
                            }
                        }
                    }
                }
                catch (Exception)
                {
                }
                // Runs after the try and catch, so the caller's culture is restored even when a
                // step failed.
                Thread.CurrentThread.CurrentCulture = mainCulture;
            }
        }

        /// <summary>
        /// Takes the newest OpenVAS scan date and uses the assessment's own run date only when no
        /// scan supplies one. A null scans array throws inside the try, which leaves only the reset
        /// in effect.
        /// </summary>
        public void SetRunDateAdOpenvas(AssessmentData assessmentData, global::NetworkAssessment.Openvas.OpenVas7.OpenVas7Scan[] scans)
        {
            HasRunDateFormatted = false;
            RunDateFormatted = DateTime.MinValue;
            if (assessmentData != null)
            {
                CultureInfo mainCulture = Thread.CurrentThread.CurrentCulture;
                try
                {
                    bool hasRunDateFormattedNdfAzdf = false;
                    bool hasRunDateRuntime = false;
                    string runDateLocalNdfAzdf = "";
                    DateTime runDateRuntimeLocalNdfAzdf = DateTime.MinValue;
                    if (assessmentData != null)
                    {
                        // With a null culture, the fallback string stays empty, so RunDate becomes
                        // "" if no scan date is usable.
                        if (assessmentData.culture != null)
                        {
                            Thread.CurrentThread.CurrentCulture = new CultureInfo(assessmentData.culture);
                            runDateLocalNdfAzdf = assessmentData.runDate.ToShortDateString();
                            if (assessmentData.HasRunDateFormattedNdfAzdf())
                            {
                                DateTime formattedDate = assessmentData.GetRunDateFormattedNdfAzdf();
                                runDateLocalNdfAzdf = formattedDate.ToShortDateString();
                                runDateRuntimeLocalNdfAzdf = formattedDate;
                                hasRunDateFormattedNdfAzdf = true;
                            }
                        }
                    }
                    DateTime maxRunDateTemp = DateTime.MinValue;
                    bool needHasRunDateFormattedRuntime = false;
                    bool isRuntimeSet = false;
                    // If any scan has a formatted run date, scans without one are ignored entirely
                    // in the loop that follows, even when their plain runDate is later.
                    foreach (var scan in scans)
                    {
                        if (!string.IsNullOrEmpty(scan.runDateFormatted))
                        {
                            isRuntimeSet = true;
                            break;
                        }
                    }
                    foreach (var scan in scans)
                    {
                        if (!String.IsNullOrEmpty(scan.runDateFormatted))
                        {
                            DateTime runDateTime = DateTime.MinValue;
                            try
                            {
                                // The fixed pattern is read with the invariant culture. A string
                                // that does not match leaves runDateTime at MinValue, which never
                                // beats the running maximum, so that scan is skipped.
                                runDateTime = DateTime.ParseExact(scan.runDateFormatted, "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.AllowWhiteSpaces);
                            }
                            catch (Exception)
                            {
                            }
                            if (runDateTime > maxRunDateTemp)
                            {
                                maxRunDateTemp = runDateTime;
                                // Marks that the current maximum came from a formatted string;
                                // only such a maximum sets HasRunDateFormatted later.
                                needHasRunDateFormattedRuntime = true;
                            }
                        }
                        else
                        {
                            if (!isRuntimeSet)
                            {
                                if (scan.runDate > maxRunDateTemp)
                                {
                                    maxRunDateTemp = scan.runDate;
                                }
                            }
                        }
                    }
                    // MinValue here means that no scan supplied a usable date, so the assessment's
                    // values computed above are used.
                    if (maxRunDateTemp == DateTime.MinValue)
                    {
                        RunDate = runDateLocalNdfAzdf;
                        if (hasRunDateFormattedNdfAzdf)
                        {
                            RunDateFormatted = runDateRuntimeLocalNdfAzdf;
                            HasRunDateFormatted = true;
                        }
                    }
                    else
                    {
                        // Rendered in whatever culture is current, which is the assessment's
                        // culture if it was set above. When the maximum came from plain runDate
                        // values, HasRunDateFormatted stays false.
                        RunDate = maxRunDateTemp.ToShortDateString();
                        if (needHasRunDateFormattedRuntime)
                        {
                            RunDateFormatted = maxRunDateTemp;
                            HasRunDateFormatted = true;
                        }
                    }
                }
                catch (Exception)
                {
                }
                Thread.CurrentThread.CurrentCulture = mainCulture;
            }
        }

        /// <summary>
        /// A MinValue runDate still becomes a RunDate string, but HasRunDateFormatted stays false.
        /// A null or unknown culture throws, and RunDate keeps its previous value.
        /// </summary>
        public void SetRunDateAWS(AwsData awsData)
        {
            HasRunDateFormatted = false;
            RunDateFormatted = DateTime.MinValue;
            if (awsData != null)
            {
                CultureInfo mainCulture = Thread.CurrentThread.CurrentCulture;
                try
                {
                    Thread.CurrentThread.CurrentCulture = new CultureInfo(awsData.culture);
                    RunDate = awsData.runDate.ToShortDateString();
                    if (awsData.runDate != DateTime.MinValue)
                    {
                        RunDateFormatted = awsData.runDate;
                        HasRunDateFormatted = true;
                    }
                }
                catch (Exception)
                {
                }
                Thread.CurrentThread.CurrentCulture = mainCulture;
            }
        }

        /// <summary>
        /// Reads the local run date before switching culture, then renders it in the run culture.
        /// Unlike the AD, OpenVAS and AWS variants, failures are logged rather than silently
        /// ignored.
        /// </summary>
        public void SetRunDateObveniaUC(AssessmentData assessmentData)
        {
            HasRunDateFormatted = false;
            RunDateFormatted = DateTime.MinValue;
            if (assessmentData != null)
            {
                CultureInfo mainCulture = Thread.CurrentThread.CurrentCulture;
                try
                {
                    DateTime runDate = assessmentData.GetObveniaUCRunDateLocal();
                    Thread.CurrentThread.CurrentCulture = new CultureInfo(assessmentData.GetObveniaUCRunCulture());
                    RunDate = runDate.ToShortDateString();
                    if (runDate != DateTime.MinValue)
                    {
                        RunDateFormatted = runDate;
                        HasRunDateFormatted = true;
                    }
                }
                catch (Exception e)
                {
                    ReportLogger.Log(e);
                }
                Thread.CurrentThread.CurrentCulture = mainCulture;
            }
        }

        /// <summary>
        /// Does not clear HasRunDateFormatted or RunDateFormatted, so callers reset them first;
        /// otherwise a stale true value would survive a MinValue input. Errors are logged, and the
        /// thread culture is restored afterwards.
        /// </summary>
        private void SetRunDate(DateTime runDateVal, string culture)
        {
            CultureInfo mainCulture = Thread.CurrentThread.CurrentCulture;
            try
            {
                Thread.CurrentThread.CurrentCulture = new CultureInfo(culture);
                RunDate = runDateVal.ToShortDateString();
                if (runDateVal != DateTime.MinValue)
                {
                    RunDateFormatted = runDateVal;
                    HasRunDateFormatted = true;
                }
            }
            catch (Exception e)
            {
                ReportLogger.Log(e);
            }
            Thread.CurrentThread.CurrentCulture = mainCulture;
        }

        public void SetRunDateTELBEVAN(TELBEVANIssueUtil.DataCollection telbevanData)
        {
            HasRunDateFormatted = false;
            RunDateFormatted = DateTime.MinValue;
            // The SA date takes priority. AD is used only when SA is missing or its date is
            // MinValue. If both are present and unusable, RunDate ends up holding AD's value.
            // telbevanData itself must not be null.
            if (telbevanData.SA != null)
            {
                SetRunDate(telbevanData.SA.RunDate, telbevanData.SA.Culture);
                // The reset above is what makes this check reflect only the SA call. If the SA
                // culture throws inside SetRunDate, the flag stays false and AD is tried next.
                if (HasRunDateFormatted) return;
            }

            if (telbevanData.AD != null)
            {
                SetRunDate(telbevanData.AD.runDate, telbevanData.AD.culture);
            }
        }

        /// <summary>
        /// Layout hooks that subclasses implement to write the cover, headers and footers into the
        /// Word document using this style's fields.
        /// </summary>
        public abstract void AddCoverTable(WordDocument assessmentDoc);
        public abstract void SetHeadersAndFooters(WordDocument doc, String reportName, string moduleName);
        public abstract void SetHeadersAndFootersVulScanExecutiveSummary(WordDocument doc, String reportName, IReportStyle reportStyle, ReportTheme theme, string pageNumberText = "");
        public abstract void SetHeadersAndFootersReportModernization(Independentsoft.Office.Word.WordDocument doc, String reportName, string moduleName, IReportStyle reportStyle, ReportTheme theme, string pageNumberText = "");
        public abstract string GetAlternateRowColor();
        public abstract string GetTableRowFontSize();
        public abstract string GetDefaultFontName();
        public abstract string GetThemeName();
        public abstract Bitmap GetThemeThumbnailImage();
        public abstract Size GetThemeSplashPreferredSize();
        public abstract Color GetThemeDefaultAccentColor();
        public abstract PageSize GetLandscapePageSize();
        public abstract PageSize GetPortraitPageSize();
        public abstract void SetReportPaperSize(PaperSize paperSize);
        public abstract PaperSize GetReportPaperSize();
        /// <summary>
        /// The string overload of SetChartQuality routes into the ChartQuality overload below, so
        /// subclasses need to store the value only once.
        /// </summary>
        public abstract ChartQuality GetChartQuality();
        public abstract void SetChartQuality(ChartQuality chartQuality);
        public abstract int GetAlphaValue();
        /// <summary>
        /// Sets the level of Alpha (opacity) for chart plot area.
        /// </summary>
        public abstract void SetAlphaValue(int transparencyPercent);
    }
}
