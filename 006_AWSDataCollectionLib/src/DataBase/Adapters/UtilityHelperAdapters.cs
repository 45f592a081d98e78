/*
 * Holds a helper the adapters use to flatten SDK lists into one display string for a single model
 * column.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace AWSDataCollectionLib.DataBase.Adapters
{
    internal static class UtilityHelperAdapters
    {
        /// <summary>
        /// Joins each element's ToString() with ", " between neighbours. For example, ["a","b","c"]
        /// gives "a, b, c", and an empty list gives "".
        /// </summary>
        internal static string ListToString<T>(this List<T> list)
        {
            StringBuilder builder = new StringBuilder();
            for (int i = 0; i < list.Count; i++)
            {
                T member = list[i];
                builder.Append(member.ToString());
                // The separator is left out after the last element, so there is no trailing comma.
                if (i != list.Count - 1)
                    builder.Append(", ");
            }
            return builder.ToString();
        }
    }
}
