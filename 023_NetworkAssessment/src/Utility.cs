using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.Serialization;
using System.Text;
using System.Xml;

namespace NetworkAssessment
{
    /// <summary>
    /// The report library's own string, date, IP and XML helpers, called as Utility.X inside NetworkAssessment.
    /// Those that the Utility library also holds hand on to Utility.MyUtility.
    /// </summary>
    public static class Utility
    {
        public static string GetStringBetween(string s, string a, string b) => global::Utility.MyUtility.GetStringBetween(s, a, b);

        public static string GetStringBefore(this string src, string find) => global::Utility.MyUtility.GetStringBefore(src, find);

        public static string GetStringAfter(string src, string find) => global::Utility.MyUtility.GetStringAfter(src, find);

        public static string DecodeFrom64(string s) => global::Utility.MyUtility.DecodeFrom64(s);

        public static string ArgGetString(string[] args, string opt, string defaultVal) => global::Utility.MyUtility.ArgGetString(args, opt, defaultVal);

        public static bool IsValidIP(string ip) => global::Utility.MyUtility.IsValidIP(ip);

        public static Dictionary<string, string> JsonToDictionary(string json) => global::Utility.MyUtility.JsonToDictionary(json);

        /// <summary>The host part of a DNS name ("srv1.corp.local" gives "srv1"); an IP address is returned whole.</summary>
        public static string GetComputerShortName(string name)
        {
            if (string.IsNullOrEmpty(name) || IPAddress.TryParse(name, out _))
                return name;
            int dot = name.IndexOf('.');
            return dot > 0 ? name.Substring(0, dot) : name;
        }

        /// <summary>The text shown for a date that never happened (a last logon that never took place).</summary>
        public static string GetNeverDateString()
        {
            return IL8N.IL8NHelper._getstring("Full Detail Report", "S178", "<never>");
        }

        public static bool IsNeverDateString(string value)
        {
            if (string.IsNullOrWhiteSpace(value))
                return false;
            value = value.Trim();
            return value.Equals(GetNeverDateString(), StringComparison.OrdinalIgnoreCase) || value.Equals("<never>", StringComparison.OrdinalIgnoreCase);
        }

        public static string GetXPathValue(XmlNode node, string xpath, string defaultValue)
        {
            XmlNode found = node == null ? null : node.SelectSingleNode(xpath);
            return found == null ? defaultValue : found.InnerText;
        }

        public static bool XPathExists(XmlNode node, string xpath)
        {
            return node != null && node.SelectSingleNode(xpath) != null;
        }

        /// <summary>
        /// Least-squares line through the values (x = 0, 1, 2, ...) read at <paramref name="pointsAhead"/> steps
        /// after the last value.
        /// </summary>
        public static long GetRegressionValueAtPointInFuture(List<int> values, int pointsAhead)
        {
            if (values == null || values.Count == 0)
                return 0;
            int n = values.Count;
            if (n == 1)
                return values[0];
            double meanX = (n - 1) / 2.0;
            double meanY = values.Average();
            double sxy = 0, sxx = 0;
            for (int i = 0; i < n; i++)
            {
                sxy += (i - meanX) * (values[i] - meanY);
                sxx += (i - meanX) * (i - meanX);
            }
            double slope = sxy / sxx;
            double x = n - 1 + pointsAhead;
            return (long)Math.Round(meanY + slope * (x - meanX));
        }

        /// <summary>The share of <paramref name="part"/> in <paramref name="total"/>, as "12.5%"; "0%" when the total is 0.</summary>
        public static string GetPercentString(double part, double total)
        {
            if (total == 0)
                return "0%";
            return (part * 100.0 / total).ToString("0.#", CultureInfo.CurrentCulture) + "%";
        }

        /// <summary>True for the private, loopback and link-local IPv4 ranges (10/8, 172.16/12, 192.168/16, 127/8, 169.254/16).</summary>
        public static bool IsNonRoutableIpAddress(string ip)
        {
            IPAddress address;
            if (string.IsNullOrWhiteSpace(ip) || !IPAddress.TryParse(ip.Trim(), out address))
                return false;
            byte[] b = address.GetAddressBytes();
            if (b.Length != 4)
                return IPAddress.IsLoopback(address) || address.IsIPv6LinkLocal || address.IsIPv6SiteLocal;
            return b[0] == 10 || b[0] == 127 || (b[0] == 172 && b[1] >= 16 && b[1] <= 31) || (b[0] == 192 && b[1] == 168) || (b[0] == 169 && b[1] == 254);
        }

        public static bool IsInteger(string value)
        {
            int n;
            return int.TryParse(value, out n);
        }

        /// <summary>A byte count in the largest decimal unit that keeps it at or above 1 ("1.5 GB").</summary>
        public static string GetBestBucketSizeString(double sizeInBytes)
        {
            string[] units = { " B", " KB", " MB", " GB", " TB" };
            double val = sizeInBytes;
            int unit = 0;
            while (val >= 1000 && unit < units.Length - 1)
            {
                val /= 1000;
                unit++;
            }
            return Math.Round(val, 2).ToString(CultureInfo.CurrentCulture) + units[unit];
        }

        /// <summary>A byte count in binary units ("512 KB", "1.5 GB").</summary>
        public static string BytesReadableString(long bytes)
        {
            string[] units = { "B", "KB", "MB", "GB", "TB", "PB" };
            double val = bytes;
            int unit = 0;
            while (Math.Abs(val) >= 1024 && unit < units.Length - 1)
            {
                val /= 1024;
                unit++;
            }
            return val.ToString("0.##", CultureInfo.CurrentCulture) + " " + units[unit];
        }

        /// <summary>Seconds since 1970-01-01 UTC, as local time.</summary>
        public static DateTime GetUnixDate(int seconds)
        {
            return new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(seconds).ToLocalTime();
        }

        /// <summary>Parses a date written in an unknown culture: the current one, the invariant one, then the cultures the scans come from.</summary>
        public static DateTime GuessDateTimeCulture(string value)
        {
            DateTime dt;
            if (DateTime.TryParse(value, CultureInfo.CurrentCulture, DateTimeStyles.None, out dt)
                || DateTime.TryParse(value, CultureInfo.InvariantCulture, DateTimeStyles.None, out dt))
                return dt;
            foreach (string name in new[] { "en-US", "en-GB", "de-DE", "fr-FR", "es-ES", "it-IT", "nl-NL", "pt-BR", "ja-JP" })
            {
                if (DateTime.TryParse(value, new CultureInfo(name), DateTimeStyles.None, out dt))
                    return dt;
            }
            return DateTime.Parse(value, CultureInfo.InvariantCulture);
        }

        /// <summary>A hex number as binary digits, without leading zeros ("0A" gives "1010").</summary>
        public static string HexToBinary(string hex)
        {
            return Convert.ToString(Convert.ToInt64(hex, 16), 2);
        }

        /// <summary>Reads an object that the collectors wrote with a DataContractSerializer.</summary>
        public static object LoadSerializableObject(byte[] inBytes, Type dataType)
        {
            using (MemoryStream ms = new MemoryStream(inBytes))
            {
                XmlDictionaryReaderQuotas quotas = new XmlDictionaryReaderQuotas { MaxArrayLength = 999999999, MaxStringContentLength = 999999999 };
                using (XmlDictionaryReader reader = XmlDictionaryReader.CreateTextReader(ms, quotas))
                {
                    return new DataContractSerializer(dataType).ReadObject(reader, true);
                }
            }
        }

        /// <summary>"RemoteBackup" gives "Remote Backup".</summary>
        public static string SplitCamelCase(string value)
        {
            if (string.IsNullOrEmpty(value))
                return value;
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < value.Length; i++)
            {
                if (i > 0 && char.IsUpper(value[i]) && !char.IsUpper(value[i - 1]))
                    sb.Append(' ');
                sb.Append(value[i]);
            }
            return sb.ToString();
        }
    }
}
