/*
 * Shared extension helpers: null-tolerant collection and string checks, case-insensitive
 * comparisons, truncation used to shorten ids in logs, and a string hash that stays the same from
 * run to run.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace AzureDiscovery.Internals
{
    internal static class Extensions
    {
        /// <summary>
        /// A null collection does nothing; a null action throws as soon as there is an element.
        /// </summary>
        public static void ForEach<T>(this IEnumerable<T> collection, Action<T> action)
        {
            if (collection != null)
                foreach (var val in collection)
                    action(val);
        }

        /// <summary>
        /// Wraps a single struct value in a one-element array.
        /// </summary>
        public static IEnumerable<T> AsEnumerable<T>(this T val)
            where T : struct
        {
            return new[] { val };
        }

        public static bool IsNullOrEmpty<T>(this IEnumerable<T> collection)
        {
            return collection == null || !collection.Any();
        }

        public static bool IsNotNullOrEmpty<T>(this IEnumerable<T> collection)
        {
            return !IsNullOrEmpty(collection);
        }

        /// <summary>
        /// Unlike string.GetHashCode, which .NET Core randomizes per process, this gives the same
        /// value in every run. Even-index characters feed hash1 and odd-index ones feed hash2; the
        /// break stops hash2 from reading past the end when the length is odd, so "a" changes only
        /// hash1. Overflow wraps inside unchecked. Null throws.
        /// </summary>
        public static int GetDeterministicHashCode(this string str)
        {
            if (str == null) throw new ArgumentNullException(nameof(str));
            unchecked
            {
                var hash1 = (5381 << 16) + 5381;
                var hash2 = hash1;
                for (var i = 0; i < str.Length; i += 2)
                {
                    hash1 = ((hash1 << 5) + hash1) ^ str[i];
                    if (i == str.Length - 1)
                        break;
                    hash2 = ((hash2 << 5) + hash2) ^ str[i + 1];
                }

                return hash1 + (hash2 * 1566083941);
            }
        }

        public static bool IsNullOrEmpty(this string str)
        {
            return string.IsNullOrEmpty(str);
        }

        public static bool IsNullOrWhiteSpace(this string str)
        {
            return string.IsNullOrWhiteSpace(str);
        }

        public static bool IsNotNullOrEmpty(this string str)
        {
            return !IsNullOrWhiteSpace(str);
        }

        public static bool IsNotNullOrWhiteSpace(this string str)
        {
            return !IsNullOrWhiteSpace(str);
        }

        /// <summary>
        /// Null stays null, and a size at or above the length returns the string unchanged;
        /// "abcdefgh".Cut(6) gives "abcdef".
        /// </summary>
        public static string Cut(this string str, uint size)
        {
            if (str == null)
                return str;

            return size >= str.Length ? str : str.Substring(0, (int)size);
        }

        /// <summary>
        /// A null source makes the comparison null &gt;= 0, which is false, so the result is false
        /// rather than an exception.
        /// </summary>
        public static bool Contains(this string source, string toCheck, StringComparison comp)
        {
            return source?.IndexOf(toCheck, comp) >= 0;
        }

        public static bool ContainsIgnoreCase(this string source, string toCheck)
        {
            return source?.IndexOf(toCheck, StringComparison.InvariantCultureIgnoreCase) >= 0;
        }

        /// <summary>
        /// True when any element equals toCheck under ordinal ignore-case rules; a null sequence
        /// gives false.
        /// </summary>
        public static bool ContainsIgnoreCase(this IEnumerable<string> source, string toCheck)
        {
            return source != null && source.Any(x => x.EqualsIgnoreCase(toCheck));
        }

        /// <summary>
        /// Two nulls count as a match; a null toCheck with a non-null source reaches
        /// string.StartsWith, which throws ArgumentNullException.
        /// </summary>
        public static bool StartsWithIgnoreCase(this string source, string toCheck)
        {
            if (source == null && toCheck != null)
                return false;
            if (source == null && toCheck == null)
                return true;
            return source.StartsWith(toCheck, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Two nulls are equal; a non-null source against a null toCheck gives false through
        /// string.Equals.
        /// </summary>
        public static bool EqualsIgnoreCase(this string source, string toCheck)
        {
            if (source == null && toCheck != null)
                return false;
            if (source == null && toCheck == null)
                return true;

            return string.Equals(source, toCheck, StringComparison.OrdinalIgnoreCase);
        }
    }
}
