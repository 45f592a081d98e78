using NetworkAssessment.Survey.Util;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace NetworkAssessment.Survey.Model
{
    [Serializable]
    [DataContract(Name = "InformTable", Namespace = "http://www.evlatro.com")]
    [KnownType(typeof(InformTableColumn))]
    [KnownType(typeof(InformTableRow))]
    [KnownType(typeof(SurveyHelper.TablePermissions))]
    public class InformTable
    {
        [DataMember]
        public List<InformTableColumn> Columns { get; set; }


        [DataMember]
        public List<InformTableRow> Rows { get; set; }

        [DataMember]
        public SurveyHelper.TablePermissions Permissions { get; set; }

        /// <summary>
        /// A new table gets no permissions until they are set.
        /// </summary>
        public InformTable()
        {
            Columns = new List<InformTableColumn>();
            Rows = new List<InformTableRow>();

            Permissions = SurveyHelper.TablePermissions.None;
        }

        /// <summary>
        /// A function that takes two arguments and returns true or false depending on whether they are to be considered a match.
        /// </summary>
        /// <param name="a">The first argument</param>
        /// <param name="b">The second argument</param>
        /// <returns></returns>
        public delegate bool KeyMatcher(string a, string b);

        /// <summary>
        /// Returns the first row that matches the provided Key.
        /// </summary>
        /// <param name="keyColumns">A list of columns which make up the key.</param>
        /// <param name="rowKey">The desired key as a string. Be sure to concat the "|" character </param>
        /// <param name="keyMatchFunc">Optional predicate function to determine how to check match</param>
        /// <returns>Returns null if no match is found.</returns>
        public InformTableRow GetRowWithKey(List<int> keyColumns, string rowKey, InformTable.KeyMatcher keyMatchFunc = null)
        {
            InformTableRow match = null;
            // The default test uses exact, case-sensitive string equality.
            var predicate = keyMatchFunc ?? ((a, b) => a.Equals(b));
            // A null Rows list returns null rather than throwing.
            if (Rows != null)
            {
                foreach (InformTableRow row in Rows)
                {
                    // Keys end with "|" after every column, for example columns [0,2] of
                    // ("a","b","c") give "a|c|", so rowKey must be built the same way.
                    var candidateRowKey = row.GetKey(keyColumns);

                    // The first match wins, so rows with duplicate keys after it are never
                    // returned.
                    if (predicate(candidateRowKey, rowKey))
                    {
                        match = row;
                        break;
                    }
                }
            }

            return match;
        }
    }
}
