/*
 * Reads typed values from Newtonsoft JSON tokens by key without throwing on missing or malformed
 * data. Each getter reads jToken[key] as text. The plain getters fall back to the type's default
 * and the Nullable ones to null. The object helpers run a factory supplied by the caller and turn
 * its exceptions into default(T).
 */
using System;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;

namespace NetworkAssessment.Util
{
    public static class JsonHelper
    {
        public static bool IsNullOrEmptyObject(JToken jToken)
        {
            // True for a null reference, a JSON null, or an object with no properties; an empty
            // array or an empty string gives false.
            if (jToken == null) return true;
            else if ((jToken.Type == JTokenType.Null)) return true;
            else if (jToken is JObject && !jToken.HasValues) return true; else return false;
        }

        public static string GetString(JToken jToken, string key)
        {
            return jToken[key]?.ToString();
        }

        public static bool GetBool(JToken jToken, string key)
        {
            // Case-insensitive, so a JSON true, whose text is "True", counts, as does the string
            // "TRUE"; a missing key or any other text gives false.
            return "true".Equals(jToken[key]?.ToString().ToLower());
        }

        public static bool? GetBoolNullable(JToken jToken, string key)
        {
            var boolAsStr = jToken[key]?.ToString();
            // Only a missing key gives null; any present value other than "true" in some casing,
            // "yes" or "1" included, gives false.
            return boolAsStr==null?(bool?)null:"true".Equals(boolAsStr?.ToLower());
        }

        public static DateTime GetDateTime(JToken jToken, string key)
        {
            var dateAsStr = jToken[key]?.ToString();

            // Parsing uses the current culture; on failure dateTime keeps DateTime.MinValue, which
            // is then returned.
            DateTime.TryParse(dateAsStr, out var dateTime);

            return dateTime;
        }

        public static DateTime? GetDateTimeNullable(JToken jToken, string key)
        {
            var dateAsStr = jToken[key]?.ToString();

            if (DateTime.TryParse(dateAsStr, out var dateTime))
                return dateTime;

            return null;
        }

        public static int GetInt(JToken jToken, string key)
        {
            var dateAsStr = jToken[key]?.ToString();

            // int.TryParse rejects "12.5" and values outside the int range, and these give 0, the
            // same as a missing key.
            int.TryParse(dateAsStr, out var intValue);

            return intValue;
        }

        public static int? GetIntNullable(JToken jToken, string key)
        {
            var dateAsStr = jToken[key]?.ToString();

            if (int.TryParse(dateAsStr, out var intValue))
                return intValue;

            return null;
        }

        public static long GetLong(JToken jToken, string key)
        {
            var dateAsStr = jToken[key]?.ToString();

            long.TryParse(dateAsStr, out var longValue);

            return longValue;
        }

        public static long? GetLongNullable(JToken jToken, string key)
        {
            var dateAsStr = jToken[key]?.ToString();

            if (long.TryParse(dateAsStr, out var longValue))
                return longValue;

            return null;
        }

        public static float GetFloat(JToken jToken, string key)
        {
            var dateAsStr = jToken[key]?.ToString();

            // Parsing follows the current culture, so the decimal separator it expects depends on
            // the machine's settings.
            float.TryParse(dateAsStr, out var floatValue);

            return floatValue;
        }

        public static float? GetFloatNullable(JToken jToken, string key)
        {
            var dateAsStr = jToken[key]?.ToString();

            if (float.TryParse(dateAsStr, out var floatValue))
                return floatValue;

            return null;
        }

        public static T GetObject<T>(JToken jToken, string key, Func<JToken, T> factory)
        {

            var jterm = jToken[key];

            // A missing key returns default without calling factory, and an exception from factory
            // also gives default, so a null result can mean either.
            if (jterm == null)
                return default(T);

            try
            {
                return factory(jterm);
            }
            catch (Exception)
            {
                return default(T);
            }
        }

        public static IEnumerable<T> GetObjectsFromArray<T>(JArray jArray, Func<JToken,T> factory)
        {
            foreach (var _jt in jArray)
            {
                T newObj = default(T);

                try
                {
                    newObj = factory(_jt);
                }
                catch (Exception ex)   //Must catch broken objects in these streams because yeild return will kill them, suppress exception
                {
                }
                // A failed item still yields default(T) in its place, so the sequence has one
                // entry per array element, and callers may receive nulls.
                yield return newObj;
            }
        }

        public static IEnumerable<T> GetObjectsFromArray<T>(JToken jToken, string key, Func<JToken, T> factory)
        {
            // A missing key or a value that is not an array gives an empty sequence. Because this
            // is an iterator, the check runs only when enumeration starts.
            if (!(jToken[key] is JArray _ja))
            {
                yield break;
            }

            foreach (var result in GetObjectsFromArray(_ja, factory))
            {
                yield return result;
            }
        }
    }
}
