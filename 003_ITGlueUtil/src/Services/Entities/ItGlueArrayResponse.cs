/*
 * Carries the error strings and untyped items from a list call, and casts the items on demand.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ITGlueUtil.Services.Entities
{
    public class ItGlueArrayResponse
    {
        public IEnumerable<String> Errors { get; set; }
        public IEnumerable<Object> Data { get; set; }

        /// <summary>
        /// Null Data yields an empty sequence; otherwise each item is cast to T into a new list,
        /// which throws InvalidCastException on a mismatch.
        /// </summary>
        public IEnumerable<T> GetData<T>()
        {
            if (Data == null)
                return Enumerable.Empty<T>();
            else
            {
                var result = new List<T>();
                foreach (var obj in Data)
                {
                    result.Add((T)obj);
                }
                return result;
            }
        }
    }
}
